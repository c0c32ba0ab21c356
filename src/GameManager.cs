/*
 * Flags game over and shows the end texts it finds by name. Once lureBoidCrowd is called, each
 * frame moves every Boid-tagged object straight toward the lure point.
 */
using UnityEngine;
using TMPro;

public class GameManager : MonoBehaviour
{
    public bool gameOver = false;
    public float boidSpeed = 2f;

    bool isLuring = false;
    Vector3 lurePosition;

    public void GameOver(){
        gameOver = true;
        GameObject.Find("GameOverText").GetComponent<TextMeshProUGUI>().enabled = true;
        Debug.Log("Game Over!");
    }

    public void WinGame(){
        GameObject.Find("WinText").GetComponent<TextMeshProUGUI>().enabled = true;
        Debug.Log("You Win!");
    }

    // From now on every boid heads for the clue.
    public void lureBoidCrowd(Vector3 position){
        lurePosition = position;
        isLuring = true;
    }

    void Update()
    {
        if(isLuring){
            foreach(GameObject boid in GameObject.FindGameObjectsWithTag("Boid")){
                // MoveTowards never overshoots: at 2 units a second and 0.02 s frames, a boid
                // gains 0.04 units a frame and stops on the point.
                boid.transform.position = Vector3.MoveTowards(boid.transform.position, lurePosition, boidSpeed * Time.deltaTime);
            }
        }
    }
}
