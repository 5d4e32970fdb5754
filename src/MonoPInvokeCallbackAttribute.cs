/// <summary>
/// Attribute with a constructor taking a type; it stores nothing and adds no behaviour.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
	public MonoPInvokeCallbackAttribute(System.Type type)
	{
	}
}
