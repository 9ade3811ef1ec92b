/*
 * Tracks the attacker's money: while the game is Playing it pays moneyPerSecond on each new whole
 * second and periodically raises that rate, shows the balance in a UI Text, and lets other code
 * add, check or spend money.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttackerManager : MonoBehaviour {

    public int moneyPerSecond = 1;
    public float timeBetweenPayraises = 1f;
    public int payraiseAmount = 1;
    public float lastPaycheck = 0;
    public float lastPayraise = 0;
    public Text display;
    public HEALTH gameManager;
    private int currentMoney = STARTING_MONEY;
    private const int STARTING_MONEY = 500;

    // Update is called once per frame
    void Update() {
        if (gameManager.gameState == HEALTH.GameState.Playing) {
            // Comparing truncated seconds pays once per whole second: lastPaycheck 2.7 and time
            // 3.1 give 2 < 3.
            if ((int)lastPaycheck < (int)Time.time) {
                lastPaycheck = Time.time;
                currentMoney += moneyPerSecond;
            }

            // With timeBetweenPayraises 1 and lastPayraise 4.2, the raise comes once time passes
            // 5.
            if ((int)lastPayraise < Time.time - (int)timeBetweenPayraises) {
                lastPayraise = Time.time;
                moneyPerSecond += payraiseAmount;
            }
        }
        display.text = currentMoney.ToString();
    }
    public void addMoney(int amount) {
        currentMoney += amount;
    }

    public bool canAfford(int amount) {
        if (amount <= currentMoney) { return true; } else { return false; }
    }

    public bool spendMoney(int amount) {
        if (amount <= currentMoney) {
            currentMoney -= amount;
            return true;
        } else { return false; }
    }
}
