/*
 * Raises and lowers a platform through coroutines. turn() runs rotatePlatform, which tilts the
 * platform about its local x axis while stepping it up to y = 2, then moveTop, which steps it up
 * to y = 9, and only then sets isRaised. goBackDown steps it back down to y = 2, then rolls the
 * "CM FreeLook1" lens 180 degrees and shows "LostOrientationText". Movement starts both coroutines
 * and uses isRaised to decide when the descent may begin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using TMPro;

public class Elevator2 : MonoBehaviour
{
    /// <summary>
    /// Becomes true only after turn() completes.
    /// </summary>
    public bool isRaised = false;
    private void Start() {
        
    }

    private void Update() {
        
    }




    public IEnumerator turn(){
        // Each yield on a nested coroutine waits for it to finish, so the climb to 9 starts only
        // after the tilt is done.
        yield return StartCoroutine(rotatePlatform());
        yield return StartCoroutine(moveTop());
        isRaised = true;
        yield return new WaitForSeconds(0.01f);
    }


    public IEnumerator goBackDown(){
        float bottomPoint = 2f;
        float step  = 0.2f;

        // Each 0.2 step waits 0.2 seconds, so the drop from 9 to 2 takes 35 steps, or about 7
        // seconds.
        while(transform.position.y > bottomPoint){
            transform.position -= new Vector3(0f, step, 0f);
            yield return new WaitForSeconds(0.2f);
        }
        
        GameObject.Find("CM FreeLook1").GetComponent<CinemachineFreeLook>().m_Lens.Dutch = 180f;

        GameObject.Find("LostOrientationText").GetComponent<TextMeshProUGUI>().enabled = true;
    }





    IEnumerator rotatePlatform(){

        float topPoint = 2f;
        float step  = 0.2f;

        float startPosY = transform.position.y;
        float anglePerMovement = 0f;

        // src_range_max is the number of 0.2 steps needed to reach y = 2. Starting from y = 0,
        // that is 10 steps, so each step turns 90 / 10 = 9 degrees.
        float src_range_max = (topPoint - startPosY) / step;
        float des_range_max = Mathf.PI * 0.5f;


        /* normalization         
        new value = (max' - min')(value - min) / (max - min) + min'       
        */
        
        anglePerMovement = (des_range_max-0) * Mathf.Rad2Deg / src_range_max;
        //start rotating
        while(transform.position.y < topPoint){
            // Caps the last turn so the x angle stops at 90 degrees.
            if(anglePerMovement + transform.eulerAngles.x > 90f){
                anglePerMovement = 90f - transform.eulerAngles.x;
            }
            

            transform.Rotate(new Vector3(1f, 0f, 0f), anglePerMovement, Space.Self);
            transform.position += new Vector3(0f, step, 0f);
            yield return new WaitForSeconds(0.02f);
        }
    }


    IEnumerator moveTop(){
        float topPoint = 9f;
        float step  = 0.2f;

        while(transform.position.y < topPoint){
            
            transform.position += new Vector3(0f, step, 0f);
            yield return new WaitForSeconds(0.02f);
        }

    }


    
}
