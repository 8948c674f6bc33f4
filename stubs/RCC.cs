// Stand-in for the car-controller package's horn button and car camera: the state GameManager reads and sets.
using UnityEngine;

public class RCCUIController : MonoBehaviour
{
    // Set while the player holds the button.
    public bool pressing;
}

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
}
