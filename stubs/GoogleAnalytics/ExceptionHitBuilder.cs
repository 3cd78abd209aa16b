// Stand-in for the Google Analytics v3 plug-in's ExceptionHitBuilder; not the vendor's code.
// Collects the description and fatal flag of one exception hit.
public class ExceptionHitBuilder
{
	private string _description = "";
	private bool _fatal;

	public ExceptionHitBuilder SetExceptionDescription(string description)
	{
		_description = description;
		return this;
	}

	public ExceptionHitBuilder SetFatal(bool fatal)
	{
		_fatal = fatal;
		return this;
	}

	public string GetExceptionDescription()
	{
		return _description;
	}

	public bool IsFatal()
	{
		return _fatal;
	}
}
