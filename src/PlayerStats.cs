using UnityEngine;
using UnityEngine.UI;

public class PlayerStats : MonoBehaviour
{
    float maxHP;
    public float currentHP;
    GameManager gm;

    public Image hpImage;
    // Start is called before the first frame update
    void Start()
    {
        maxHP = 100f;
        currentHP = maxHP;
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public void ApplyFallDamage(float fallingHeight){
        
        //new value = (max' - min')(value - min) / (max - min) + min'

        float src_range_max = 50f;
        float src_range_min = 0f;

        float des_range_min = 0f;

        // A fall height of 0..50 maps to 0..maxHP damage, so a 10-unit fall deals 20.
        float damage = (fallingHeight-src_range_min) * maxHP / (src_range_max-src_range_min) + des_range_min;

        //falling height < 5 not damage
        if(fallingHeight<5f){
            damage = 0f;
        }

        // Damage beyond the remaining HP clamps HP to 0 and ends the game.
        if(damage <= this.currentHP){
            this.currentHP -= damage;
        }else{
            this.currentHP = 0f;
            gm.GameOver();
        }

        hpImage.fillAmount = this.currentHP/maxHP;

        Debug.Log("CurrentHP:"+this.currentHP);
    }



    /// <summary>
    /// Movement passes 13 per bullet. From 100 HP, seven hits leave 9, and the eighth ends the
    /// game.
    /// </summary>
    public void ApplyBulletDamage(float dmg){
        if(dmg <= this.currentHP){
            this.currentHP -= dmg;
        }else{
            this.currentHP = 0f;
            gm.GameOver();
        }

        hpImage.fillAmount = this.currentHP/maxHP;

        Debug.Log("CurrentHP:"+this.currentHP);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
