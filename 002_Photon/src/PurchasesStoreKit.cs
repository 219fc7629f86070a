/*
 * Declares a Purchases subclass that adds no members of its own.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using AOT;
using Prime31;


public class PurchasesStoreKit : Purchases
{
}
