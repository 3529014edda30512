/*
 * When the root object has an IRDSCarControllerAI, the sensor shares that AI's obstacleVars list
 * and checks it once per second. Colliders tagged "obstacle" or "flag" that enter the trigger add
 * their IRDSObstacle, taken from the collider or else from its root. Each tick checks one entry
 * and removes it if its position is outside the bounds of obstacleSensor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Obstacle detector, this checks if the obstacles are close to the car or are actually outside to reduce the number of obstacles the car has to check.
/// </summary>
public class IRDSObstacleSensor : MonoBehaviour
{
    private IRDSCarControllerAI carAI;
    public Collider obstacleSensor;
    private List<IRDSObstacle> myObstacles;
    WaitForSeconds waitForSecs = new WaitForSeconds(1);
    private int currentCheck;

    void Start()
    {
        carAI = transform.root.GetComponent<IRDSCarControllerAI>();

        if (carAI != null)
        {
            myObstacles = carAI.obstacleVars;

            waitForSecs = new WaitForSeconds(1);
            StartCoroutine(CheckForOpponents());
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("obstacle") || other.CompareTag("flag"))
        {
            IRDSObstacle obsVars = other.transform.GetComponent<IRDSObstacle>();
            if (obsVars == null)
            {
                obsVars = other.transform.root.GetComponent<IRDSObstacle>();
            }
            // There is no duplicate check, so an object that enters again is added again.
            carAI.obstacleVars.Add(obsVars);
        }
    }

    IEnumerator CheckForOpponents()
    {
        while (true)
        {
            yield return waitForSecs;
            if (myObstacles.Count > 0)
            {
                // The index wraps to the start, so one entry is checked per tick in turn.
                if (currentCheck >= myObstacles.Count || currentCheck < 0)
                {
                    currentCheck = 0;
                }
                if (!obstacleSensor.bounds.Contains(myObstacles[currentCheck].MyTransform.position))
                {
                    myObstacles.RemoveAt(currentCheck);
                    // Stepping back cancels the increment below, so the entry that moved into the
                    // freed slot is checked next. With 3 entries and index 1 removed, the index
                    // stays at 1.
                    currentCheck--;
                }
                currentCheck++;
            }
        }
    }
}
