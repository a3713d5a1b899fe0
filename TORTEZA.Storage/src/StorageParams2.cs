namespace TORTEZA.Storage
{
    /// <summary>Parameters of an IStorageReader2 call; nothing reads or fills a member of it yet.</summary>
    public class StorageParams2
    {
    }
}
