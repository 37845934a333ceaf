/*
 * Moves and turns the player each frame through a CharacterController, unless PlayerManager has
 * frozen it. Keyboard input takes priority. With no input and auto battle on, the player walks
 * toward PlayerFindEnemy's current target and stops inside attackRange. Speed comes from
 * GameplayManager, and the Move animator flag follows whether the player is moving.
 */
using UnityEngine;

namespace CyneTro
{
    public class PlayerMovement : MonoBehaviour
    {
        public float walkSpeed; //bisa di upgrade
        public float runSpeed; //bisa di upgrade
        public float rotateSpeed;
        public float turnSmoothTime;
        public float attackRange=2;
        public bool isRunningInput;
        public bool isRunMoving;
        public Vector3 direction;

        private PlayerManager playerManager;
        private PlayerFindEnemy playerFindEnemy;
        private float turnSmoothVelocity;
        private Animator anim;
        private CharacterController cc;

        private void Awake()
        {
            playerFindEnemy = GetComponent<PlayerFindEnemy>();
            cc = GetComponentInChildren<CharacterController>();
            anim = GetComponentInChildren<Animator>();
        }

        void Update()
        {
            // A frozen player skips movement entirely, and the animator flag stays as it was.
            if (PlayerManager.I.playerFreeze)
            {
                return;
            }

            Movement();
        }

        void RunInput()
        {
            isRunningInput = Input.GetKey(KeyCode.LeftShift);
        }

        public void Movement()
        {
            float horizontal = Input.GetAxisRaw("Horizontal");
            float vertical = Input.GetAxisRaw("Vertical");


            // Normalizing keeps diagonal input from being faster: (1, 0, 1) becomes roughly (0.71,
            // 0, 0.71).
            direction = new Vector3(horizontal, 0f, vertical).normalized;

            long movementSpeed = GameplayManager.I.MovementSpeed();

            if (direction != Vector3.zero)
            {
                Quaternion targetRotation = Quaternion.LookRotation(direction);

                anim.SetBool("Move", true);

                // RotateTowards turns at most rotateSpeed degrees per second, so the facing
                // changes gradually.
                transform.rotation =
                    Quaternion.RotateTowards(transform.rotation, targetRotation, rotateSpeed * Time.deltaTime);


                cc?.Move(direction * movementSpeed * Time.deltaTime); //WALK
            }
            else if (GameplayManager.I.IsAutoBattle &&  playerFindEnemy.curEnemyTarget)
            {
                Vector3 targetDir = (playerFindEnemy.curEnemyTarget.transform.position - transform.position).normalized;

                // With attackRange 2, a target 5 units away is approached, while a target 1.5
                // units away stops the player.
                if (Vector3.Distance(transform.position, playerFindEnemy.curEnemyTarget.transform.position)>attackRange)
                {
                    
                    Quaternion targetRotation = Quaternion.LookRotation(targetDir);

                    transform.rotation =
                        Quaternion.RotateTowards(transform.rotation, targetRotation, rotateSpeed * Time.deltaTime);


                    cc?.Move(targetDir * movementSpeed * Time.deltaTime); //WALK
                    anim.SetBool("Move", true);
                }
                else
                {
                    anim.SetBool("Move", false);
                    // When the target is in range, this branch only logs; no attack is triggered
                    // here.
                    print("DO ATTACK TO TARGET "+playerFindEnemy.curEnemyTarget.transform.name);
                }


              
            }
            else
            {
                anim.SetBool("Move", false);
            }
        }
    }
}
