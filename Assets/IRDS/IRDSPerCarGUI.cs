/*
 * Scales the HUD to the screen width once at Start, using 1500 pixels as the reference width. Each
 * dial gets a position value equal to the screen width or height minus that dial's scaled size.
 * carHud must be assigned before Start runs.
 */
using UnityEngine;

public class IRDSPerCarGUI : MonoBehaviour
{
    public IRDSCarHUDSettings carHud;
    public bool useGlobalCarHUD = true;
    public void Start()
    {
        // For example, a 1920-pixel-wide screen gives 1.28. A 200-pixel dial then scales to 256,
        // so its width value is 1664.
        carHud.proportionalSize = Screen.width / 1500f;
        carHud.rpmBarDialscreenWidth = Screen.width - (carHud.dialRpmWidth * carHud.proportionalSize);
        carHud.rpmBarDialscreenHeight = Screen.height - (carHud.dialRpmHeight * carHud.proportionalSize);
        carHud.rpmGaugeDialscreenWidth = Screen.width - (carHud.dialAcceloWidth * carHud.proportionalSize);
        carHud.rpmGaugeDialscreenHeight = Screen.height - (carHud.dialAcceloHeight * carHud.proportionalSize);
        carHud.turboGaugeDialscreenWidth = Screen.width - (carHud.dialTurboWidth * carHud.proportionalSize);
        carHud.turboGaugeDialscreenHeight = Screen.height - (carHud.dialTurboHeight * carHud.proportionalSize);
        carHud.speedGaugeDialscreenWidth = Screen.width - (carHud.dialSpeedoWidth * carHud.proportionalSize);
        carHud.speedGaugeDialscreenHeight = Screen.height - (carHud.dialSpeedoHeight * carHud.proportionalSize);
        carHud.fuelBarDialscreenWidth = Screen.width - (carHud.dialFuelWidth * carHud.proportionalSize);
        carHud.fuelBarDialscreenHeight = Screen.height - (carHud.dialFuelHeight * carHud.proportionalSize);
        carHud.fuelGaugeDialscreenWidth = Screen.width - (carHud.dialFuelGaugeWidth * carHud.proportionalSize);
        carHud.fuelGaugeDialscreenHeight = Screen.height - (carHud.dialFuelGaugeHeight * carHud.proportionalSize);

        // The tire values are set only when a texture is assigned. Their size also includes
        // tireSize, and without a texture they keep whatever values they already had.
        if (carHud.tireTexture)
        {
            carHud.tireScreenWidth = Screen.width - (carHud.tireTexture.width * carHud.tireSize) * carHud.proportionalSize;
            carHud.tireScreenHeight = Screen.height - (carHud.tireTexture.height * carHud.tireSize) * carHud.proportionalSize;
        }
        // The gear and digital speed readouts get the full screen size, with nothing subtracted.
        carHud.gearScreenWidth = Screen.width;
        carHud.gearScreenHeight = Screen.height;
        carHud.digitalSpeedScreenWidth = Screen.width;
        carHud.digitalSpeedScreenHeight = Screen.height;
    }
}
