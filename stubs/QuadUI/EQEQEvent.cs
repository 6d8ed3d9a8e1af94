// Stand-in for the Quad UI plug-in: the events its elements dispatch.
public class EQEQEvent
{
	public string type;
	public object value;

	public EQEQEvent(string type)
	{
		this.type = type;
	}
}

public class EVREBEXEvent : EQEQEvent
{
	public EVREBEXEvent(string type) : base(type)
	{
	}
}
