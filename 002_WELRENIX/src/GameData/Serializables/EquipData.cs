namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// What a character shows when it wears an item: the body part and the image put on it.
    /// </summary>
    public class EquipData
    {
        public string BodyPart;
        public string ItemName;
    }
}
