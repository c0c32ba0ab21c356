/*
 * Player controller. FixedUpdate reads the horizontal and vertical axes and moves the transform
 * along the camera's forward and right, flattened onto the ground plane, while turning the player
 * toward the movement direction. Update handles Escape, adjusts the free-look camera's framing
 * when it pitches up, and ends the game if the player falls below the Ground object. Collisions
 * with tagged objects drive the level's clue sequence: Clue1 through Clue4 and the Elevator2 lift.
 * Bullet triggers cost 13 HP through PlayerStats.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.SceneManagement;
using TMPro;

public class Movement : MonoBehaviour
{
    private float speed = 3f;
    /// <summary>
    /// A Slerp fraction applied each physics step, not an angle.
    /// </summary>
    private float rotSpeed = 0.1f;
    private Vector3 moveDir;

    private float InputX;
    private float InputZ;
    public CinemachineVirtualCamera virtualCamera;
    public CinemachineFreeLook freeLookCamera;

    float maxVelocityChange = 10f;

    Rigidbody rb;

    public GameObject stairBrickPrefab;

    GameManager gm;

    Elevator2 elevator2;
    bool isElevatorStarted = false;
    public GameObject mindBendingSelf;
    GameObject ground;




    void Start()
    {
        Cursor.visible = false;
        rb = GetComponent<Rigidbody>();
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        // These objects are looked up by name once, so they must already exist in the scene when
        // Start runs.
        elevator2 = GameObject.Find("ElevatorPlatform2").GetComponent<Elevator2>();

        ground = GameObject.Find("Ground");
    }

    void FixedUpdate()
    {
        GetInput();
        PlayerMovement();
    }


    void Update(){
        if(Input.GetKey(KeyCode.Escape)){
            SceneManager.LoadScene("MenuScene", LoadSceneMode.Single);
            // LoadScene takes effect on the next frame, so this lookup and the cursor restore
            // still run in the current scene.
            GameObject.Find("AudioSource").GetComponent<AudioPlayerManager>().stopMusic();
            Cursor.visible = true;
        }

        // DeltaAngle turns the 0..360 pitch into -180..180, so 340 becomes -20 and passes the
        // test. That means the camera is looking up by more than 15 degrees.
        if(Mathf.DeltaAngle(0f, Camera.main.transform.eulerAngles.x)< -15f){
            freeLookCamera.GetRig(0).GetCinemachineComponent<CinemachineComposer>().m_ScreenY = 1.5f;
            freeLookCamera.GetRig(1).GetCinemachineComponent<CinemachineComposer>().m_ScreenY = 1.5f;
            freeLookCamera.GetRig(2).GetCinemachineComponent<CinemachineComposer>().m_ScreenY = 1.5f;
        }else{
            // Only rig 2 is set back to 1 here. Rigs 0 and 1 keep the value they were last given.
            freeLookCamera.GetRig(2).GetCinemachineComponent<CinemachineComposer>().m_ScreenY = 1f;
        }

        // The gameOver check stops GameOver from being called again on every frame after a fall.
        if(!gm.gameOver){
            if(transform.position.y<ground.transform.position.y){
                gm.GameOver();
            }
        }
    }



    void OnTriggerEnter(Collider other){
        if(other.gameObject.tag.Equals("Bullet")){
            GetComponent<PlayerStats>().ApplyBulletDamage(13f);
        }
    }



    void OnCollisionEnter(Collision collision){

        if(collision.collider.gameObject.tag.Equals("Enemy")){
            gm.GameOver();
        }

        if(collision.collider.gameObject.tag.Equals("Clue1")){
            Debug.Log("Clue1 Reached!");
            // Destroys both the object that was touched and the first object found by the name
            // "Clue1".
            UnityEngine.Object.Destroy(collision.collider.gameObject);
            UnityEngine.Object.Destroy(GameObject.Find("Clue1"));
            GameObject.Find("AudioSource").GetComponent<AudioPlayerManager>().playEpicPercussion();
        }


        if(collision.collider.gameObject.tag.Equals("Clue2")){
            Debug.Log("Clue2 Reached!");
            gm.lureBoidCrowd(collision.collider.gameObject.transform.position);

            //enable elevator
            if(!isElevatorStarted){
                isElevatorStarted = true;
                // The coroutine is started on this component. turn() then starts its own steps on
                // Elevator2.
                StartCoroutine(elevator2.turn());
            }

            //destroy enemy
            UnityEngine.Object.Destroy(GameObject.Find("Enemy"));
        }

        if(collision.collider.gameObject.tag.Equals("Clue3")){
            Debug.Log("Clue3 Reached!");
            // Clears the 180-degree roll and the text that goBackDown turned on.
            freeLookCamera.GetComponent<CinemachineFreeLook>().m_Lens.Dutch = 0;
            GameObject.Find("LostOrientationText").GetComponent<TextMeshProUGUI>().enabled = false;

            UnityEngine.Object.Destroy(GameObject.Find("Clue3TriggerArea"));
            // The Clue4 trigger area can only be reached after Clue3 enables its collider.
            GameObject.Find("Clue4TriggerArea").GetComponent<SphereCollider>().enabled = true;
        }
        
        if(collision.collider.gameObject.tag.Equals("Clue4")){
            Debug.Log("Clue4 Reached!");
            UnityEngine.Object.Destroy(GameObject.Find("Clue4TriggerArea"));
            // Spawns the prefab at the prefab's own pose. Move is called right away, before the
            // new object's Start runs.
            GameObject mbSelf = Object.Instantiate(mindBendingSelf, mindBendingSelf.transform.position, mindBendingSelf.transform.rotation);
            mbSelf.GetComponent<SelfReplay>().Move();
        }

        if(collision.collider.gameObject.tag.Equals("Elevator2")){
            // This field turns true only when turn() has finished rising, so the lift can't be
            // sent down mid-rise, and false again here, so one landing sends it down once.
            if(elevator2.isRaised){
                elevator2.isRaised = false;
                StartCoroutine(elevator2.goBackDown());
            }
        }
    }



    void GetInput(){
        InputX = Input.GetAxis("Horizontal");
        InputZ = Input.GetAxis("Vertical");

    }



    void PlayerMovement(){

        Camera cam = Camera.main;
        Vector3 forward = cam.transform.forward;
        Vector3 right = cam.transform.right;
        // Zeroing y before normalizing keeps movement speed the same when the camera pitches up or
        // down.
        forward.y = 0f;
        right.y = 0f;
        forward.Normalize();
        right.Normalize();

        moveDir = forward * InputZ + right * InputX;
        // Moves the transform directly rather than through the Rigidbody.
        transform.position += moveDir * speed * Time.deltaTime;

        // LookRotation needs a non-zero direction, so with no input the facing stays as it is.
        if(moveDir != Vector3.zero){
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(moveDir), rotSpeed);
        }
        

    }
    
}
