using UnityEngine;

public class PlayerCtr : Entity
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);
    }
    protected override void FixedUpdate()
    {
        // Dead entities skip both base physics and movement.
        if (isdead)
        {
            return;
        }
        base.FixedUpdate();
        //更新位置
        if (!isCashing() && MapMgr.GetInstance().isPlaying) { 
            // Moves CurSpeed units per second, assuming a 0.02 s fixed step.
            transform.Translate(Vector3.forward * CurSpeed * 0.02f);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
