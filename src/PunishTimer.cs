/*
 * Shows its object for the given seconds, then hides it and calls
 * BuzzerManager.Instance.PunishmentOver.
 */
using UnityEngine;

public class PunishTimer : MonoBehaviour
{
    public void StartTimer(float time)
    {
        gameObject.SetActive(true);
        Invoke("TimerOver", time);
    }

    private void TimerOver()
    {
        gameObject.SetActive(false);
        BuzzerManager.Instance.PunishmentOver();
    }
}
