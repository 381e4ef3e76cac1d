// Stand-in for the SimpleJson library, which can't be had here: MusicPool only names its namespace.
namespace SimpleJson
{
    public class JsonObject { }
}
