/*
 * Handles left-click shots once shootingEnabled is set. A ray is cast from the screen centre and
 * the result depends on the hit object's tag. MindBendingSelf takes damage based on distance, and
 * the game ends when its HP reaches 0. Boss parts damage the boss and win the game at 0, and an
 * Enemy is simply destroyed. A timer that runs while shooting is enabled spawns the boss after 5
 * seconds and turns on jumping and the boss music.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Shooting : MonoBehaviour
{
    public bool shootingEnabled = false;
    public GameObject enemy;
    public GameObject boss;

    GameObject player;
    GameManager gm;

    float timer = 0f;

    public bool isBossSpawned;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if(shootingEnabled){
            if(!isBossSpawned){
                // The timer stops once the boss exists.
                timer += Time.deltaTime;
            }

            if(Input.GetMouseButtonDown(0)){
                RaycastHit hit;

                
                
                // Aims through the centre of the screen, where the crosshair is shown.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(
                    new Vector3(Screen.width * .5f, Screen.height * .5f, 0)), out hit))
                {
                    GameObject hitObj = hit.collider.gameObject;
                    if (hitObj != null)
                    {
                        if(hitObj.tag.Equals("MindBendingSelf")){
                            // ApplyDamage scales this distance from 0..50 onto 0..maxHP, so a shot
                            // from 10 units away removes 20 of 100.
                            float distance = Vector3.Distance(player.transform.position, hitObj.transform.position);

                            Debug.Log("Hit: "+hitObj.tag+" for "+distance+" dmg!!!");
                            float currentHP = hitObj.GetComponent<EnemyStats>().ApplyDamage(distance);
                            // Copies the target's remaining HP into the player's currentHP.
                            player.GetComponent<PlayerStats>().currentHP = currentHP;
                            if(currentHP==0f){
                               UnityEngine.Object.Destroy(hitObj);
                               gm.GameOver();
                            }

                            //spawn new one
                            GameObject e = UnityEngine.Object.Instantiate(enemy, enemy.transform.position, enemy.transform.rotation);
                            // Each hit on MindBendingSelf spawns another enemy. The added
                            // EnemyStats finds its bar by tag when its Start runs.
                            e.AddComponent<EnemyStats>();

                        }else if(collidingAny(hitObj,"Boss_Body","Boss_LeftHand","Boss_RightHand","Boss_Legs")){
                            float distance = Vector3.Distance(player.transform.position, hitObj.transform.position);

                            Debug.Log("Hit: "+hitObj.tag+" for "+distance+" dmg!!!");
                            // Boss parts carry the tags, while EnemyStats sits on a parent, hence
                            // GetComponentInParent.
                            if(hitObj.GetComponentInParent<EnemyStats>().ApplyDamage(distance)==0f){
                                // Destroys the parent, which removes the whole boss.
                                UnityEngine.Object.Destroy(hitObj.transform.parent.gameObject);
                                gm.WinGame();
                                GameObject.Find("AudioSource").GetComponent<AudioPlayerManager>().playWinMusic();
                            }
                        }else if(hitObj.tag.Equals("Enemy")){
                            UnityEngine.Object.Destroy(hitObj);
                        }
                    }
                }
            }

            // The flag makes this block run only once.
            if(!isBossSpawned && timer>5f){
                isBossSpawned = true;
                Object.Instantiate(boss, boss.transform.position, boss.transform.rotation);
                player.GetComponent<Jump>().enableJump = true;
                GameObject.Find("AudioSource").GetComponent<AudioPlayerManager>().playBossMusic();
            }

            
        }
        
    }



    /// <summary>
    /// Returns true if the tag equals any of the given names. With no names given, it returns
    /// false.
    /// </summary>
    bool collidingAny(GameObject hitObj, params string[] tags){
        foreach (var tag in tags)
        {
            if(hitObj.tag.Equals(tag)){
                return true;
            }
        }
        return false;
    }
}
