/*
 * Holds the defender's money: while Playing it adds moneyPerSecond on each new whole second, shows
 * the balance on a TextMesh, and supports adding, checking, spending and selling back units.
 */
using UnityEngine;

public class DefenderResourceManager : MonoBehaviour {

    private int currentMoney = STARTING_MONEY;
    const float sellRatio = 0.5f;
    public int moneyPerSecond = 1;
    public float lastPaycheck = 0;
    public TextMesh display;
    public HEALTH gameManager;
    private const int STARTING_MONEY = 500;

    // Update is called once per frame
    void Update () {
        if (gameManager.gameState == HEALTH.GameState.Playing) {
            // Comparing truncated seconds pays at most once per whole second.
            if ((int)lastPaycheck < (int)Time.time) {
                lastPaycheck = Time.time;
                currentMoney += moneyPerSecond;
            }
        }
        display.text = currentMoney.ToString();
    }

    public void addMoney(int amount)
    {
        currentMoney += amount;
    }

    public bool canAfford(int amount)
    {
        if (amount <= currentMoney) { return true; } else { return false; }
    }

    public bool spendMoney(int amount)
    {
        if(amount <= currentMoney)
        {
            currentMoney -= amount;
            return true;
        } else { return false; }
    }

    public void sellUnit(int costOfUnit) {
        // A sale refunds half the cost, truncated: a unit costing 75 returns 37.
        currentMoney += (int)(sellRatio * costOfUnit);
    }

}
