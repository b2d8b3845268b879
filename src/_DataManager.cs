/*
 * Holds rewardValue, a static tag set before each rewarded ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class _DataManager : MonoBehaviour
{
    public static int rewardValue;

}
