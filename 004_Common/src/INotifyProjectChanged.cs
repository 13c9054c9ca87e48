namespace Common
{
    /// <summary>
    /// Something that can be told that its project has changed, e.g. by an undone edit.
    /// </summary>
    public interface INotifyProjectChanged
    {
        void OnProjectChanged();
    }
}
