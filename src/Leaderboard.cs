/*
 * Hides the leaderboard panel by deactivating its own game object when closed.
 */
using UnityEngine;

public class Leaderboard : MonoBehaviour
{
   
    public void Close()
    {
        gameObject.SetActive(false);
    }
    
}
