using UnityEngine;

public class CoinAnim : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate(){
        transform.eulerAngles+= new Vector3(0,1,0);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
