/*
 * Moves the child "LiftPart" up and down at speed units per second while the game is
 * Playing_Running, waiting delayTime seconds before each move. In any other state it snaps the
 * part back to rest and resets the cycle, so each run starts the same way.
 */
using UnityEngine;

public class Lifter : MonoBehaviour
{
    float startPos;
    float endPos;
    float liftAmount=1.2f;
    bool goingUp=true;
    float speed =0.5f;

    float delayTime=1f;
    bool paused=true;
    float delayCount=0f;

    Vector3 startVector;

    bool hasBeenPlaced;
    
    Transform liftPart;
    // Use this for initialization
    void Start ()
    {
        liftPart = transform.Find("LiftPart");

    }

    public void ObjectPlaced()
    {
        // Runs on MachineObject's "ObjectPlaced" broadcast. With the lifter at y 3, startPos is
        // 1.8 and endPos is 3.0. The rest height set in Update is 2.0, so the first climb covers
        // 1.0 in 2 s, and later descents cover 1.2.
        startPos = transform.position.y-1.2f;
        endPos = startPos + liftAmount;
    }

    // Update is called once per frame
    void Update ()
    {
        if (GameManager.Instance.StateManager.CurrentGameState==StateManager.GameState.Playing_Running)
        {
            if (paused)
            {
                delayCount += Time.deltaTime;

                if (delayCount > delayTime)
                {
                    paused = false;
                }
            }else
            {
                if (goingUp)
                {
                    liftPart.Translate(0, speed * Time.deltaTime, 0);

                    Vector3 currentPos = liftPart.position;

                    // The check runs after the move, so the part can pass the bound by up to one
                    // frame's step before it turns.
                    if (currentPos.y >= endPos)
                    {
                        goingUp = false;
                        delayCount = 0;
                        paused = true;
                    }
                }
                else
                {
                    liftPart.Translate(0, -speed * Time.deltaTime, 0);

                    Vector3 currentPos = liftPart.position;

                    if (currentPos.y <= startPos)
                    {
                        goingUp = true;
                        delayCount = 0;
                        paused = true;
                    }
                }
            }
        }
        else
        {
            liftPart.position = new Vector3(liftPart.position.x, (transform.position.y-1), liftPart.position.z);
            liftAmount = 1.2f;
            goingUp = true;
            speed = 0.5f;

            paused = true;
            delayCount = 0f;
            delayTime = 1f;

        }

	}
}
