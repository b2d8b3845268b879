/*
 * Marks a level button locked or unlocked by comparing saved progress "opl" with CurrValue, using
 * child 0 as the lock and child 1 only on the next level.
 */
using UnityEngine;

public class LevelLockingCheck : MonoBehaviour
{
    public int CurrValue;
    public bool isCurrentLevelLocked;

    void Start()
    {
        if (PlayerPrefs.GetInt("opl") >= CurrValue)
        {
            Debug.Log("True");
            isCurrentLevelLocked = false;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("Its greater");
            isCurrentLevelLocked = true;
            transform.GetChild(0).gameObject.SetActive(true);
            // Example: opl 3 shows child 1 for CurrValue 4 but not for CurrValue 5.
            if (PlayerPrefs.GetInt("opl") + 1 == CurrValue)
            {
                transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }


}
