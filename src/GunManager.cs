/*
 * Exposes an inspector-assigned array of gun GameObjects and has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;
public class GunManager : MonoBehaviour {

   public  GameObject[] AllGuns;
}
