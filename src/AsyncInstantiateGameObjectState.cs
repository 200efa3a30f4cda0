/// <summary>
/// Handle of one ResourcesManager.AsyncInstantiateGameObject call; StopLoad cancels it so its
/// callback never runs.
/// </summary>
public class AsyncInstantiateGameObjectState
{
    private bool _isStoped;

    public bool IsStoped
    {
        get { return _isStoped; }
    }

    public void StopLoad()
    {
        _isStoped = true;
    }
}
