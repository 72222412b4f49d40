/*
 * Keeps a coloured fill bar just beneath its assigned player while that player lives, and shows
 * remaining health as the fill fraction. SetPlayer must run before Update follows anyone.
 */
using UnityEngine;
using UnityEngine.UI;


public class HealthBar : MonoBehaviour
{
    public Image bar;

    PlayerController host;

    bool isReady = false;

    public void SetPlayer(PlayerController _host, Color color)
    {
        host = _host;
        isReady = true;
        bar.color = color;
    }

    void Update()
    {
        if(isReady)
        {
            if (host != null)
            {
                // Once the host dies, the bar stops following and stays where it was.
                if (host.IsDead == false)
                {
                    transform.position = new Vector3(host.transform.position.x, host.transform.position.y - 0.4f, host.transform.position.z);
                }
            }
        }
    }

    public void AdjustHealthBar(int hpLeft, int maxHp)
    {
        // The cast avoids integer division, so 2 of 3 gives 0.667 instead of 0.
        bar.fillAmount = (float)hpLeft / maxHp;
    }
}
