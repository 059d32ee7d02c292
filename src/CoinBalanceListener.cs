/*
 * Keeps a UILabel on this object showing the first store currency's balance: Start fills it
 * directly, and each balance-change event, heard only while enabled, starts a coroutine that
 * counts the label up.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;

public class CoinBalanceListener : MonoBehaviour 
{
  
    private UILabel coinBalance;

	// Use this for initialization
	void Start () {
       
       coinBalance = GetComponent<UILabel>();

       // Index 0 means StoreInfo.Currencies must hold at least one currency.
       coinBalance.text = StoreInventory.GetItemBalance(StoreInfo.Currencies[0].ItemId).ToString();

	}
	
	// Update is called once per frame
	void Update () {

	}

    void OnEnable()
    {
        // Subscribed on every enable, since OnDisable removes the handler.
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
    }

    void OnDisable()
    {
        StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;
    }

    public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
    {
        StartCoroutine(UpdateBalance(balance, amountAdded)); 
    }

    IEnumerator UpdateBalance(int balance, int amountAdded)
    {
        yield return new WaitForSeconds(5.0f);

        Debug.Log("Updating currency balance...");

        int numValue;
        // If the label text is not an integer, counting starts from 0.
        int.TryParse(coinBalance.text, out numValue);

        // Counts up only, one unit per second after a five-second wait: label 10 and balance 13
        // reaches 13 three seconds later; a lower balance changes nothing.
        while (numValue < balance)
        {
            yield return new WaitForSeconds(1);
            numValue++;
            coinBalance.text = numValue.ToString();
        }
      
    }
}
