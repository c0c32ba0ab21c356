/*
 * Tracks HP for an object and shows it as the fill of a UI image. Start picks that image by the
 * object's tag: "HPImage" for MindBendingSelf, "HPImage_Boss" for Boss, whose HP becomes 10000,
 * and "HPImage_Enemy" for Enemy, whose bar also follows and faces the player each frame.
 * ApplyDamage scales the input into damage, subtracts it and returns the remaining HP, which
 * callers compare with 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyStats : MonoBehaviour
{
    float maxHP;
    float currentHP;
    GameManager gm;

    Image hpImage;

    GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        maxHP = 100f;
        currentHP = maxHP;
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();

        if(gameObject.tag.Equals("MindBendingSelf")){
            hpImage = GameObject.Find("HPImage").GetComponent<Image>();
        }else if(gameObject.tag.Equals("Boss")){
            hpImage = GameObject.Find("HPImage_Boss").GetComponent<Image>();
            hpImage.enabled = true;
            hpImage.transform.parent.GetComponentInParent<Image>().enabled = true;
            setStats(10000f);
        }else if(gameObject.tag.Equals("Enemy")){
            hpImage = GameObject.Find("HPImage_Enemy").GetComponent<Image>();

            
            player = GameObject.Find("Player");
        }
    }

    public void setStats(float stat){
        maxHP = stat;
        currentHP = stat;
    }


    public float ApplyDamage(float dmg){
        //new value = (max' - min')(value - min) / (max - min) + min'

        float src_range_max = 50f;
        float src_range_min = 0f;

        float des_range_min = 0f;

        // Maps 0..50 onto 0..maxHP. At maxHP 100, an input of 10 deals 20, and an input of 50 or
        // more removes all HP.
        float currentDmg = (dmg-src_range_min) * maxHP / (src_range_max-src_range_min) + des_range_min;


        //for boss
        if(gameObject.tag.Equals("Boss")){
            // Every boss hit deals a flat 80, so 10000 HP takes 125 hits.
            currentDmg = 80f;
        }

        // Uses strict less-than, so a hit equal to the remaining HP kills.
        if(currentDmg < currentHP){
            currentHP -= currentDmg;
        }else{
            // A killing hit clamps to exactly 0 and hides the bar.
            currentHP = 0f;
            hpImage.enabled = false;
            hpImage.transform.parent.GetComponentInParent<Image>().enabled = false;
        }

        hpImage.fillAmount = currentHP/maxHP;
        

        return currentHP;
    }

    // Update is called once per frame
    void Update()
    {
        if(gameObject.tag.Equals("Enemy")){
            // Keeps the bar 0.7 units above the enemy.
            hpImage.transform.parent.transform.position = gameObject.transform.position + new Vector3(0f,0.7f,0f);

            //look at player
            hpImage.transform.parent.LookAt(player.transform.position, Vector3.up);
        }
    }
}
