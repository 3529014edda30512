/*
 * Holds one serializable player's settings: name, car choice, colours and number, driving aids
 * with their strength values, grid slot, preferred camera and control assignments.
 */
using UnityEngine;

[System.Serializable]
public class IRDSOtherPlayers
{
    public string playerName;
    public Color32[] selectedCarColor;
    /// <summary>
    /// selectedCar and preferredCameraView start as empty strings, not null.
    /// </summary>
    public string selectedCar = "";
    public string carNumber;
    public bool controlDigital;
    public bool automaticGearShifting;
    public bool automaticClutch = true;
    public bool pitsAutoPilot;
    public bool autoSteering;
    public bool autoBrake;
    public bool autoThrottle;
    public bool startEngineOnStart = true;
    public int gridPosNumber;
    public string preferredCameraView = "";
    public bool enableTCL = true;
    public float tcl = 0.45f;
    public float tclMinSpd = 1f;
    public bool enableABS = true;
    public float abs = 0.4f;
    public bool enableESC = true;
    public float esc = 1f;
    public bool enableSteerHelp = true;
    public float steerHelp = 0.01f;
    public bool imACop = false;

    [SerializeField]
    public IRDSControlAsigment controlAsigments;
}
