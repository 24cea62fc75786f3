using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marker component for the scrolling place content; it has no behaviour.
/// </summary>
public class PlaceContent : MonoBehaviour {


    // Use this for initialization
    void Start () {

    }
    
    // Update is called once per frame
    void Update () {

    }
}
