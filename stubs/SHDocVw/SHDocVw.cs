// Stands in for SHDocVw, the type library of Internet Explorer's WebBrowser control (shdocvw.dll):
// only the command values the browser window passes to ExecWB and QueryStatusWB.
namespace SHDocVw
{
	public enum OLECMDID
	{
		OLECMDID_PRINT = 6,
		OLECMDID_COPY = 12,
		OLECMDID_SELECTALL = 17,
		OLECMDID_REFRESH = 22,
		OLECMDID_FIND = 32
	}

	public enum OLECMDEXECOPT
	{
		OLECMDEXECOPT_PROMPTUSER = 1,
		OLECMDEXECOPT_DONTPROMPTUSER = 2
	}

	public enum OLECMDF
	{
		OLECMDF_SUPPORTED = 1,
		OLECMDF_ENABLED = 2
	}
}
