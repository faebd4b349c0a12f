/*
 * Serializable list of menu items that make up one customer order.
 */
using UnityEngine;

[System.Serializable]
public class Order {

    public MenuInfo[] orderItems;
}
