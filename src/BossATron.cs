/*
 * Ends the level when the boss reaches its target or when hits from blocks drain its energy.
 */
using UnityEngine;

public class BossATron : MonoBehaviour
{
    private bool hasWon;
    public float energy = 100f;

    void ArrivedAtTarget()
    {
        // hasWon makes only the first arrival set GameComplete.
        if (!hasWon)
        {
            hasWon = true;
            GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.GameComplete;
        }
    }
    void HitByBlock(Block b)
    {
        // Ten hits take the default 100 energy to zero.
        energy = energy - 10;
        Debug.Log(energy);

        if (energy <= 0)
        {
            GameManager.Instance.CurrentLevel.LevelData.BossatronDefeated = true;
            GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.GameComplete;
            SendMessageUpwards("MakeNotAlive");
        }
    }
}
