/*
 * Re-fires each received block as an exploding copy, at most once every PauseBetweenFires seconds,
 * and plays its sound on each shot.
 */
using UnityEngine;

public class Cannon : MonoBehaviour
{
    float Counter;
    float PauseBetweenFires = 1f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Counter stops growing once it reaches the pause, so a cannon that has been idle fires
        // the next block at once.
        if (Counter < PauseBetweenFires)
        {
            Counter += Time.deltaTime;
        }
    }

    void PlayAudio()
    {
        if (audio!=null)
        {
            // At an SfxVolume of 0.5 the clip plays at 0.45.
            audio.volume = 0.9f*TuneHandler.Instance.SfxVolume;
            audio.minVolume = 0.2f*TuneHandler.Instance.SfxVolume;
            audio.maxVolume = 0.9f*TuneHandler.Instance.SfxVolume;
            audio.Play();
        }
    }
    
    public void BlockRevieved(Block block)
    {
        // A block that arrives during the cooldown is neither fired nor destroyed.
        if (Counter >= PauseBetweenFires)
        {
            Counter = 0;

            //fire the block out
            ShapeData shape = ScriptableObject.CreateInstance("ShapeData") as ShapeData;
            shape.Color = block.MaterialColor;
            shape.ShapeType = block.ShapeType;
            shape.explode = true;
            shape.explosionForce = 7f;
            BroadcastMessage("CreateObject", shape);
            Destroy(shape);
            block.DestroyMe();
            
            PlayAudio();
            return;
        }
    }


}
