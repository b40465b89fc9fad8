/*
 * Drives a Rigidbody object in FixedUpdate inside the 0.8 to 11.2 edges on x and z. A non-player
 * object wanders with random heading drift and turns away at the edges, while a player object
 * turns with the mouse buttons. Scripted movement runs only while horizontal velocity rounds to
 * zero. Hitting a collider whose name contains "car" sets a velocity that suspends steering until
 * physics slows the body again. Timers advance by a fixed 0.02 per step.
 */
using UnityEngine;

public class test11 : MonoBehaviour
{
    /// <summary>
    /// 速度
    /// </summary>
    public float speed = 3f;

    private Rigidbody m_rigidbody;
    private void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody>();
    }

    public bool isPlayer = false;
    float waitcollisiontime = 0f;
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.name.Contains("car"))
        {
            waitcollisiontime = 1f;
            // The contact normal is taken into local space. A forward component from 0.7 to 1
            // launches the object forward at 10; any other direction pushes it along the world
            // normal at 3.
            if(transform.InverseTransformDirection(collision.contacts[0].normal).z >= 0.7&&
                transform.InverseTransformDirection(collision.contacts[0].normal).z <=1f)
            {
                m_rigidbody.velocity = transform.forward * 10;
                Debug.LogError("name="+this.name+"" + transform.InverseTransformDirection(collision.contacts[0].normal));
            }
            else
            {
                m_rigidbody.velocity = collision.contacts[0].normal.normalized * 3;
                Debug.LogError("name=" + this.name + "" + transform.InverseTransformDirection(collision.contacts[0].normal));
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    //角度改变次数
    private int m_changetimes;
    //累计时间
    private float time;
    //角度改变次数最大值
    private int m_changetimesMax;
    /// <summary>
    /// 角度改变次数
    /// </summary>
    private void changeAngles()
    {
        // A burst allows up to m_changetimesMax + 1 nudges, for example 6 when the maximum is 5.
        // Each nudge is 0 to 2 degrees of yaw in the direction set by isleft.
        if(m_changetimes > m_changetimesMax) { return; }
        float randon;
        if (!isleft)
        {
            randon = Random.Range(0, 2f);
        }
        else
        {
            randon = Random.Range(-2f, 0);
        }
        transform.eulerAngles += new Vector3(0, randon, 0);
        m_changetimes++;
    }
    bool isleft = false;
    /// <summary>
    /// 时间间隔
    /// </summary>
    private void CalculateTimeAndRotateAuto()
    {
        // The threshold is redrawn on each call, so a new burst starts at a random moment at least
        // 1 second after the last. Each burst gets a maximum of 5 to 19 and an even left or right
        // choice.
        float timeinterval = Random.Range(1, 10f);
        if (time >= timeinterval)
        {
            time = 0f;
            m_changetimes = 0;
            m_changetimesMax = Random.Range(5, 20);
            isleft = Random.Range(0, 2) == 0;
        }
        changeAngles();
    }
    float waittimex;
    float waittimez;
    // Update is called once per frame
    void FixedUpdate()
    {
        // Rounding to two decimals treats speeds under 0.005 as stopped, so movement resumes
        // before physics fully stops the body.
        if (System.Math.Round(m_rigidbody.velocity.x, 2) == 0&& System.Math.Round(m_rigidbody.velocity.z, 2) == 0)
        {
            if (!isPlayer)
            {
                CalculateTimeAndRotateAuto();
                transform.Translate(Vector3.forward * speed * 0.02f);
                float randon = Random.Range(30, 60f);
                // At an edge the heading turns 30 to 60 degrees, always in the positive yaw
                // direction. Each axis then waits 0.2 seconds so the turn is not repeated every
                // step while the object is still near the edge.
                if (transform.position.x <= 0.8f && waittimex <= 0)
                {
                    transform.eulerAngles += new Vector3(0, randon, 0);
                    waittimex = 0.2f;
                }
                else if (transform.position.x >= 11.2f && waittimex <= 0)
                {
                    transform.eulerAngles += new Vector3(0, randon, 0);
                    waittimex = 0.2f;
                }
                if (transform.position.z <= 0.8f && waittimez <= 0)
                {
                    transform.eulerAngles += new Vector3(0, randon, 0);
                    waittimez = 0.2f;
                }
                else if (transform.position.z >= 11.2f && waittimez <= 0)
                {
                    transform.eulerAngles += new Vector3(0, randon, 0);
                    waittimez = 0.2f;
                }
            }
            else
            {
                // Left mouse turns 2 degrees one way and wins if both buttons are held; right
                // mouse turns the other way.
                if (Input.GetKey(KeyCode.Mouse0))
                {
                    transform.eulerAngles -= new Vector3(0, 2, 0);
                }else if(Input.GetKey(KeyCode.Mouse1))
                {
                    transform.eulerAngles += new Vector3(0, 2, 0);
                }
                transform.Translate(Vector3.forward * speed * 0.02f);
            }

        }

        waitcollisiontime -= 0.02f;
        waittimez -= 0.02f;
        waittimex -= 0.02f;
        time += 0.02f;
    }
    // Update is called once per frame
    void Update()
    {


    }
}
