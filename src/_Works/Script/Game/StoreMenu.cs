/*
 * Starts in-app purchases for four money packs and credits the matching in-game money once the
 * purchase listener's flags turn true. Pay maps a tier index from 0 to 3 to a product request.
 * Each frame, LateUpdate polls four static flags, adds that pack's amount through
 * PlayerInformation, refreshes the balance label and resets the flag.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class StoreMenu : MonoBehaviour
{
    public exSpriteFont moneyInfo;

    public bool isPay599Success;

    public StoreMenu()
    {
    }

    /// <summary>
    /// Tier indices outside 0 to 3 do nothing; for example, cash 2 calls Buy399, which requests
    /// "money3".
    /// </summary>
    public virtual void Pay(int cash)
    {
        int choice = cash;
        if (choice == 0)
        {
            Buy099();
            return;
        }
        if (choice == 1)
        {
            Buy199();
            return;
        }
        if (choice == 2)
        {
            Buy399();
            return;
        }
        if (choice != 3)
        {
            return;
        }
        Buy599();
    }

    public virtual void Pay_600000()
    {
        // Adds the pack amount to the current balance rather than replacing it, then redraws the
        // label so the screen matches the stored value.
        PlayerInformation.SetMoney(PlayerInformation.GetMoney() + 600000);
        UpdateMoneyInfo();
    }

    public virtual void Pay_1500000()
    {
        PlayerInformation.SetMoney(PlayerInformation.GetMoney() + 1500000);
        UpdateMoneyInfo();
    }

    public virtual void Pay_3600000()
    {
        PlayerInformation.SetMoney(PlayerInformation.GetMoney() + 3600000);
        UpdateMoneyInfo();
    }

    public virtual void Pay_9200000()
    {
        PlayerInformation.SetMoney(PlayerInformation.GetMoney() + 9200000);
        UpdateMoneyInfo();
    }

    public virtual void UpdateMoneyInfo()
    {
        // Shows the balance as "$" followed by the comma-grouped figure.
        moneyInfo.text = RuntimeServices.op_Addition("$", FigureToString.FigureInsertComma(PlayerInformation.GetMoney()));
    }

    public virtual void Buy099()
    {
        GoogleIAB.purchaseProduct("money1");
    }

    public virtual void Buy199()
    {
        GoogleIAB.purchaseProduct("money2");
    }

    public virtual void Buy399()
    {
        GoogleIAB.purchaseProduct("money3");
    }

    public virtual void Buy599()
    {
        GoogleIAB.purchaseProduct("money4");
    }

    /// <summary>
    /// Clearing each flag right after crediting stops one set flag from paying again on the next
    /// frame; if several flags are set together, all of them are credited in the same pass.
    /// </summary>
    public virtual void LateUpdate()
    {
        bool purchased = true;
        if (GoogleIABEventListener.BuyedMoney1 == purchased)
        {
            Pay_600000();
            GoogleIABEventListener.BuyedMoney1 = false;
        }
        if (GoogleIABEventListener.BuyedMoney2 == purchased)
        {
            Pay_1500000();
            GoogleIABEventListener.BuyedMoney2 = false;
        }
        if (GoogleIABEventListener.BuyedMoney3 == purchased)
        {
            Pay_3600000();
            GoogleIABEventListener.BuyedMoney3 = false;
        }
        if (GoogleIABEventListener.BuyedMoney4 == purchased)
        {
            Pay_9200000();
            GoogleIABEventListener.BuyedMoney4 = false;
        }
    }

    public virtual void Main()
    {
    }
}
