/*
 * Sets the parent ParkingPlace's center flag while a PlayerCar-layer collider is inside this
 * trigger and clears it when that collider leaves.
 */
using UnityEngine;

public class ParkingCenterTrigger : MonoBehaviour
{
    ParkingPlace parkingPlace;
    // Use this for initialization
    void Start()
    {
        // Looks only on the direct parent for the ParkingPlace.
        parkingPlace = transform.parent.GetComponent<ParkingPlace>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerCar"))
        {
            parkingPlace.IsParkingCenterOnTriggered = true;
        }
    }


    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerCar"))
        {
            parkingPlace.IsParkingCenterOnTriggered = false;
        }
    }
}
