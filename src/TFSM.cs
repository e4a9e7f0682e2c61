/// <summary>
/// Base for states that keeps the owner and data handed in by StateMachine and names each state
/// after its type T, caching the name per T. GetObject builds a new T on each call when T is a
/// reference type.
/// </summary>
public abstract class TFSM<T> : IFSM where T : new()
{
	public object data { get; protected set; }

	protected static string m_name;
	protected BaseUnit mOwner;

	public static string Name
	{
		get
		{
			if( string.IsNullOrEmpty(m_name) )
				m_name = typeof(T).Name;

			return m_name;
		}
	}

	public static T GetObject()
	{
		return default(T) == null ? new T() : default(T);
	}

	public void SetOwner( BaseUnit owner )
	{
		mOwner = owner;
	}

	public void SetData( object p )
	{
		data = p;
	}

	public virtual void Enter()
	{
	}

	public virtual bool Execute()
	{
		return true;
	}

	public virtual void Exit()
	{
	}

	public T1 GetData<T1>()
	{
		return (T1)data;
	}
	
	public string GetName()
	{
		return TFSM<T>.Name;
	}
}
