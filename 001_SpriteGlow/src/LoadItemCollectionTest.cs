using UnityEngine;
using WELRENIX.Sound;
using WELRENIX.Stage;

/// <summary>
/// Start is empty, so attaching this component has no effect.
/// </summary>
public class LoadItemCollectionTest : MonoBehaviour {

    // Use this for initialization
    void Start () {
       
    }
}
