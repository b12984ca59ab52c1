/*
 * Reports whether a PlayerCar-layer collider is inside this trigger by setting and clearing the
 * border flag on the parent ParkingPlace.
 */
using UnityEngine;

public class ParkingBorderTrigger : MonoBehaviour
{
    ParkingPlace parkingPlace;
    // Use this for initialization
    void Start()
    {
        // The ParkingPlace must sit on the direct parent, because only that transform is searched.
        parkingPlace = transform.parent.GetComponent<ParkingPlace>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // The layer check ignores every collider that is not on the PlayerCar layer.
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerCar"))
        {
            parkingPlace.IsParkingBorderOnTriggered = true;
        }
    }


    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerCar"))
        {
            parkingPlace.IsParkingBorderOnTriggered = false;
        }
    }
}
