/*
 * Shows equipped items as sprites in seven body-part slots of a GUI window. On awake every slot is
 * hidden, then each inventory item marked equipped is drawn, so the window starts in step with the
 * inventory. After that the GUI manager drives it. Equip and unequip messages carry either an
 * inventory item or raw body-part and sprite names, and all of them end in EquipItem or
 * UnEquipItem. A "thyself_dead" message clears every slot and shows the "body_dead" sprite in the
 * face slot.
 */
using WELRENIX.GUI;
using WELRENIX.GameData.Serializables;
using WELRENIX.Main;
using UnityEngine;

public class Thyself : GuiWindow
{
    protected override void DoAwake()
    {
        base.DoAwake();
        HeadItem.gameObject.SetActive(false);
        ArmItem.gameObject.SetActive(false);
        ShoulderItem.gameObject.SetActive(false);
        BodyItem.gameObject.SetActive(false);
        EyeItem.gameObject.SetActive(false);
        FaceItem.gameObject.SetActive(false);
        HandItem.gameObject.SetActive(false);
        foreach (var inventoryItem in InventoryManager.Instance.Items)
        {
            if (inventoryItem.Equipped)
            {
                var itemComponent = inventoryItem.GetItem();
                // A later equip to the same body part replaces the sprite, so when several
                // equipped items share a part, the last one in Items is shown.
                EquipItem(itemComponent.Equip.BodyPart, itemComponent.Equip.ItemName);
            }
        }
    }

    protected override void AddMessageHandlers()
    {
        base.AddMessageHandlers();
        GuiManager.Instance.AddHandler<InventoryItem>(GuiMessages.EquipItem, OnEquipItem);
        GuiManager.Instance.AddHandler<InventoryItem>(GuiMessages.UnEquipItem, OnUnEquipItem);
        GuiManager.Instance.AddHandler<string, string>(GuiMessages.EquipItemId, EquipItem);
        GuiManager.Instance.AddHandler<string>(GuiMessages.UnEquipItemId, UnEquipItem);
        // Each handler added here is removed with the same method in RemoveMessageHandlers, so the
        // two lists must stay paired.
        GuiManager.Instance.AddHandler("thyself_dead", OnThyselfDead);
    }

    protected override void RemoveMessageHandlers()
    {
        base.RemoveMessageHandlers();
        GuiManager.Instance.RemoveHandler<InventoryItem>(GuiMessages.EquipItem, OnEquipItem);
        GuiManager.Instance.RemoveHandler<InventoryItem>(GuiMessages.UnEquipItem, OnUnEquipItem);
        GuiManager.Instance.RemoveHandler<string, string>(GuiMessages.EquipItemId, EquipItem);
        GuiManager.Instance.RemoveHandler<string>(GuiMessages.UnEquipItemId, UnEquipItem);
        GuiManager.Instance.RemoveHandler("thyself_dead", OnThyselfDead);
    }

    /// <summary>
    /// Each sprite is one slot: it carries the equipped item's sprite name and is active only while
    /// an item is equipped there.
    /// </summary>
    public UISprite HeadItem;
    public UISprite ArmItem;
    public UISprite ShoulderItem;
    public UISprite EyeItem;
    public UISprite FaceItem;
    public UISprite BodyItem;
    public UISprite HandItem;

    public void EquipItem(string bodyPart, string assetName)
    {
        UISprite item = null;

        // The body part is matched without regard to case; names outside the seven slots are
        // ignored.
        switch(bodyPart.ToLower())
        {
            case "head":
                item = HeadItem;
                break;
            case "arm":
                item = ArmItem;
                break;
            case "eye":
                item = EyeItem;
                break;
            case "shoulder":
                item = ShoulderItem;
                break;
            case "face":
                item = FaceItem;
                break;
            case "body":
                item = BodyItem;
                break;
            case "hand":
                item = HandItem;
                break;
            default:
                return;
        }
        item.spriteName = assetName;
        // MakePixelPerfect sizes the sprite to its new image, so items of different sizes display
        // at their own size.
        item.MakePixelPerfect();
        item.gameObject.SetActive(true);
    }

    public void UnEquipItem(string bodyPart)
    {
        // Unequipping only hides the slot and keeps the old sprite name; unknown body parts do
        // nothing, as in EquipItem.
        switch(bodyPart.ToLower())
        {
            case "head":
                HeadItem.gameObject.SetActive(false);
                break;
            case "arm":
                ArmItem.gameObject.SetActive(false);
                break;
            case "eye":
                EyeItem.gameObject.SetActive(false);
                break;
            case "shoulder":
                ShoulderItem.gameObject.SetActive(false);
                break;
            case "face":
                FaceItem.gameObject.SetActive(false);
                break;
            case "body":
                BodyItem.gameObject.SetActive(false);
                break;
            case "hand":
                HandItem.gameObject.SetActive(false);
                break;
        }
    }

    void OnEquipItem(InventoryItem invItem)
    {
        var item = invItem.GetItem();
        EquipItem(item.Equip.BodyPart, item.Equip.ItemName);
    }

    void OnUnEquipItem(InventoryItem invItem)
    {
        var item = invItem.GetItem();
        UnEquipItem(item.Equip.BodyPart);
    }

    void OnThyselfDead()
    {
        UnEquipItem("head");
        UnEquipItem("arm");
        UnEquipItem("eye");
        UnEquipItem("shoulder");
        UnEquipItem("face");
        UnEquipItem("body");
        UnEquipItem("hand");
        // The face slot is reused for the dead look after all seven slots are hidden, so only that
        // sprite remains.
        EquipItem("face", "body_dead");
    }
}
