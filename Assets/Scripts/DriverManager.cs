/*
 * Picks one driver from a pool and passes actions to it. ShowDriver chooses driverNo, places and
 * faces that driver, and moves the level into DRIVEROUTOFCAR. Every later call acts on that same
 * driver until ShowDriver runs again. Action maps the level's current action type to a driver
 * behaviour. The running driver calls SetDriverTarget itself whenever it gets near its target.
 */
using UnityEngine;

public class DriverManager : MonoBehaviour {
	public DriverAnimationController[] drivers;
	int driverNo;
	int targetNo;
	public Transform[] target;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ShowDriver(Vector3 pos,Transform lookPos){
		// Random.Range with ints leaves out the max, so the index is 1 to Length-1 and element 0
		// is never picked; 4 drivers give 1, 2 or 3.
		driverNo = Random.Range(1,drivers.Length);
		// The driver needs this back-reference to ask for new targets while it runs.
		drivers[driverNo].manager = this;
		drivers[driverNo].gameObject.transform.position = pos;
		drivers[driverNo].gameObject.SetActive(true);
		drivers[driverNo].gameObject.transform.LookAt(lookPos);
		drivers[driverNo].doTalking();
		SingeltonBase<LevelHandler>.Instance.SetCurrentLevelState(LevelHandler.LevelState.DRIVEROUTOFCAR);
	}
	public void HideDriver(){
		drivers[driverNo].gameObject.SetActive(false);
	}
	public GameObject getDriver(){
		return drivers[driverNo].gameObject;
	}
	public void IdleDriver(){
		drivers[driverNo].StopAction();
	}
	
	public void doTalking(){
		drivers[driverNo].doTalking();
	}
	public void LetGoDriver(){
		drivers[driverNo].gameObject.SetActive(false);
	}
	public void Punch(){
		drivers[driverNo].doPunch();
	}
	public void SetDriverTarget(){
		// Uses the same range rule, so target 0 is never chosen. The chosen target is activated
		// before it is given to the driver.
		targetNo = Random.Range(1,target.Length);
		target[targetNo].gameObject.SetActive(true);
		drivers[driverNo].target = target[targetNo];
	}
	public void HandsUp(){
		drivers[driverNo].HandsUp();
	}
	public void HitonGround(){
		drivers[driverNo].HitonGround();
	}
	/// <summary>
	/// Challan and Dialogue both leave the driver talking. Run also picks a target and activates
	/// the driver's police detector.
	/// </summary>
	public void Action(){
		if(SingeltonBase<LevelHandler>.Instance.GetCurrentActionState() == LevelHandler.ActionTypes.Challan){
			drivers[driverNo].doTalking();
		}else if(SingeltonBase<LevelHandler>.Instance.GetCurrentActionState() == LevelHandler.ActionTypes.Dialogue){
			drivers[driverNo].doTalking();
		}else if(SingeltonBase<LevelHandler>.Instance.GetCurrentActionState() == LevelHandler.ActionTypes.Fire){
			drivers[driverNo].doFire();
		}else if(SingeltonBase<LevelHandler>.Instance.GetCurrentActionState() == LevelHandler.ActionTypes.Punch){
			drivers[driverNo].doPunch();
		}else if(SingeltonBase<LevelHandler>.Instance.GetCurrentActionState() == LevelHandler.ActionTypes.Run){
			SetDriverTarget();
			drivers[driverNo].Run();
			drivers[driverNo].policeDetector.gameObject.SetActive(true);
		}else if(SingeltonBase<LevelHandler>.Instance.GetCurrentActionState() == LevelHandler.ActionTypes.HandsUp){
			drivers[driverNo].HandsUp();
		}
	}
}
