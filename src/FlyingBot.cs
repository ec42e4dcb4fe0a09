/*
 * Moves an enemy bot between its waypoint and the player. WaitForAttack counts up to attackDelay
 * and then makes the player the target. MoveToTarget flies toward the current target, and when the
 * player is within attackDistance, Attack fires one bullet at the player, resets the timer and
 * sends the bot back to its waypoint. Nothing runs unless the game state is STARTED.
 */
using UnityEngine;

public class FlyingBot : DestroyableObject
{
    public Transform target;
    public float flySpeed = 5f;
    public float attackDelay = 10f;
    public float attackDistance = 1f;
    public float shotForce = 50f;
    public GameObject bulletPrefab;
    public Transform shotPoint;

    private float distanceToTarget;
    private float attackTimer;

    private Transform waypoint;
    private Transform player;
    private Transform tform;
    private Rigidbody rbody;

    private SmoothLookAt SM;

    void Awake()
    {
        // target must already be set when Awake runs, because it is kept here as the waypoint to
        // return to after each attack.
        waypoint = target;
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        tform = transform;
        rbody = rigidbody;
        // Each bot gets its own delay within 30 percent of the set value; a delay of 10 becomes
        // anything from 7 to 13.
        attackDelay += Random.Range(-attackDelay * 0.3f, attackDelay * 0.3f);
    }

    protected override void Start()
    {
        base.Start();
        SM = GetComponent<SmoothLookAt>();
        SM.target = target;

    }

    void Update()
    {
        if (NGameMenu.Instance.State != NGameMenu.GameState.STARTED)
            return;
            
        WaitForAttack();
        MoveToTarget();
    }

    void FixedUpdate()
    {

    }

    void MoveToTarget()
    {
        tform.position = Vector3.MoveTowards(tform.position, target.position, flySpeed * Time.deltaTime); // Движение к точке target

        // Distance is always measured to the player, but Attack is allowed only while the player
        // is the target.
        distanceToTarget = Vector3.Distance(tform.position, player.position);

        if (target == player)               // Если целью выбран игрок
            if (distanceToTarget < attackDistance)  // И он достаточно близко
                Attack();                       // Атакуем
    }


    void WaitForAttack()
    {
        if (attackTimer < attackDelay)
        {
            attackTimer += Time.deltaTime;
        }
        else
        {
            // This repeats on every frame after the delay until Attack resets attackTimer.
            target = player;
            SM.target = target;
        }
    }

    void Attack()
    {
        GameObject bullet = Instantiate(bulletPrefab, shotPoint.position, Quaternion.identity) as GameObject;
        Rigidbody bulletRbody = bullet.GetComponent<Rigidbody>();
        bullet.transform.LookAt(player.position);
        bulletRbody.AddForce(bullet.transform.forward * shotForce, ForceMode.Impulse);

        attackTimer = 0f;
        target = waypoint;
        SM.target = target;
    }
}
