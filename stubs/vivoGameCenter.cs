// Stand-in for the game-center SDK (not rebuilt): the call writes one log line.
using UnityEngine;

public class vivoGameCenter : MonoBehaviour
{
    public void update_game_center()
    {
        Debug.Log("Game-center stand-in: update_game_center");
    }
}
