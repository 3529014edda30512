/*
 * Has no members; the HUD's playermanager field points at one on the police on foot.
 */
using UnityEngine;

public class playerManager : MonoBehaviour {
}
