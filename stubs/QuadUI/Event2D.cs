// Stand-in for the Quad UI plug-in: the events its elements dispatch.
public class Event2D
{
	public string type;
	public object value;

	public Event2D(string type)
	{
		this.type = type;
	}
}

public class MouseEvent2D : Event2D
{
	public MouseEvent2D(string type) : base(type)
	{
	}
}
