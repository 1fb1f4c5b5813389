/*
 * Holds one store product's id and price string, parsed from the billing response.
 */
using UnityEngine;

public class ProductPrice
{
    public string productId;
    public string price;
}
