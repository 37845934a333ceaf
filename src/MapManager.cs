using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;



using System;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using FMODUnity;


namespace CyneTro
{
    /// <summary>
    /// Scene component with empty lifecycle methods; it holds no state and reacts to nothing.
    /// </summary>
    public class MapManager: MonoBehaviour
{

 

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
    

}
