/*
 * Destroys its GameObject once `time` seconds have passed since Start, using a coroutine wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 延迟销毁
/// </summary>
public class DelayDesdory : MonoBehaviour
{
    public float time;

    private void Start()
    {
        StartCoroutine(desdory());
    }

    IEnumerator desdory()
    {
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);
    }

    private void Update()
    {
         
    }
}
