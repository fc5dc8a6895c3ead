// Stand-in for the wuxingogo framework: XScriptableObject (a ScriptableObject), XAttribute (a
// marker for the editor, nothing here) and XLogger (in the global namespace; logs through Debug).
using UnityEngine;

namespace wuxingogo.Runtime
{
    public class XScriptableObject : ScriptableObject
    {
    }

    public class XAttribute : System.Attribute
    {
    }
}

public static class XLogger
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }
}
