/*
 * Tags a laundry item with the clothes type that the clothes line reads.
 */
using UnityEngine;

public class LaundryClothes : MonoBehaviour {

    public LaundryClothesType Type;
}
