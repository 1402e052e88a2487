/*
 * An empty MonoBehaviour; attaching it to an object adds no behavior.
 */
using UnityEngine;

public class Player : MonoBehaviour {

}
