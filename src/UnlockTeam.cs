/*
 * Only holds a payment-method selection object assigned in the Inspector.
 */
using UnityEngine;

public class UnlockTeam : MonoBehaviour
{
    public GameObject SelectPaymentMethod;
}
