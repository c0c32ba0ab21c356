/*
 * Slides a spawned copy from its position to a fixed point once Move() is called, then keeps it
 * facing the player. Its Start turns on shooting for the player and shows the crosshair.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class SelfReplay : MonoBehaviour
{
    bool isFollowing = false;

    bool isStarted = false;
    Vector3 startPos;
    Vector3 des;
    float speed = 0.5f;

    float fraction = 0;

    GameObject player;
        
    void Start()
    {
        player = GameObject.Find("Player");
        player.GetComponent<Shooting>().shootingEnabled=true;
        
        GameObject.Find("Crosshair").GetComponent<Image>().enabled = true;

        
    }

    public void Move(){
        startPos = transform.position;
        des = new Vector3(-1.502046f, 0.26107f, -10.231f);
        isStarted = true;
    }


    void Update(){
        if(isStarted){
            if(fraction < 1f){
            // At speed 0.5 the fraction reaches 1 after about 2 seconds.
            fraction += Time.deltaTime*speed;

            transform.position = Vector3.Lerp(startPos, des,fraction);
            }else{
                // Following begins on the first frame after the fraction reaches 1 or more.
                isFollowing = true;
            }
        }

        if(isFollowing){
            transform.LookAt(player.transform.position, Vector3.up);
        }
    }

}
