/*
 * At start, builds a string of 100 random floats between 0 and 1, each preceded by a comma, and
 * keeps it in a private field.
 */
using System;	
using UnityEngine;

public class HogeTest : MonoBehaviour
{
    private string output = string.Empty;

    void Start()
    {
        for (int count=0;count<100;count++)
        {
            float n = UnityEngine.Random.Range(0f, 1f);
            output += "," + n;
        }
    }

    void Update()
    {
        
    }

}
