namespace SOLRETOR.URETIM3.API.Core.Abstract
{
    /// <summary>
    /// Marks a class that maps a database table.
    /// </summary>
    public interface IEntity
    {
    }
}
