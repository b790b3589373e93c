namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Marks a class that is the root element of a data file loaded by GameDataLoader.
    /// </summary>
    public interface IContainer
    {
    }
}
