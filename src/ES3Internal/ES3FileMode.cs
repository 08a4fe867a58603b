/*
 * Enum of three file modes: read, write and append.
 */
namespace ES3Internal
{
	public enum ES3FileMode { Read, Write, Append }
}
