/// <summary>
/// Base for entity components. Initialize stores the owning Entity in _agent before calling OnInit,
/// so subclasses can use _agent inside OnInit. Setting isEnable calls OnEnable or OnDisable only
/// when the value really changes. OnDestroy clears the enabled flag directly, without calling
/// OnDisable, and marks the component destroyed; ComAudioPlayer and ComBuff call it from their
/// overrides.
/// </summary>
public abstract class ComBase
{
    private bool _isDestroy = false;
    private bool _isEnable = false;
    protected bool _isInitGetComponent = false;
    protected Entity _agent;
    public void Initialize(Entity agent, object data)
    {
        _agent = agent;
        OnInit(data);
    }
    protected abstract void OnInit(object data);
    public virtual void OnInitGetComponent()
    {
        
    }
    
    public bool isDestroy => _isDestroy;
    public bool isEnable
    {
        get { return _isEnable; }
        set
        {
            if (_isEnable != value)
            {
                _isEnable = value;
                if (value)
                {
                    OnEnable();
                }
                else
                {
                    OnDisable();
                }
            }
        }
    }
    protected virtual void OnEnable()
    {

    }
    protected virtual void OnDisable()
    {

    }
    public virtual void OnUpdate(float deltaTime)
    {
        
    }
    public virtual void OnLateUpdate()
    {
        
    }
    public virtual void OnDestroy()
    {
        _isEnable = false;
        _isDestroy = true;
    }

    public virtual void InitUIScale()
    {
    }
}
