using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinAnim2 : MonoBehaviour
{
    IEnumerator desdory(){
        yield return new WaitForSeconds(1);
        Object.Destroy(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(desdory());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
