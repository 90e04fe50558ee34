/*
 * Runs queued coroutines one at a time on this object. AddRequest only queues; StartOperator
 * starts the loop unless it is already running, so requests added while it runs join the same
 * pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the queued web requests one after another.
/// </summary>
public class BB_RequestOperator : MonoBehaviour
{
    public static BB_RequestOperator instance;

    private Queue<IEnumerator> _requests = new Queue<IEnumerator>();
    private bool _working;

    void Awake()
    {
        instance = this;
    }

    public void AddRequest(IEnumerator request)
    {
        _requests.Enqueue(request);
    }

    public void StartOperator()
    {
        if (!_working && _requests.Count > 0)
            StartCoroutine(Operate());
    }

    IEnumerator Operate()
    {
        _working = true;
        while (_requests.Count > 0)
        {
            // Waits for each request to finish before taking the next, which keeps the requests in
            // order and stops them from overlapping.
            yield return StartCoroutine(_requests.Dequeue());
        }
        _working = false;
    }
}
