// Stand-in for the SimpleJSON library (not the library): src/ names only the node type; see README.md.
namespace SimpleJSON
{
	public class JSONNode
	{
	}
}
