// Each test plays a new game: its body runs in an assembly load context of its own, so the game's
// singletons, tables and the engine's objects and clock start fresh, with a PlayerPrefs file of its
// own and the HTTP proxy pointed at a closed loopback port unless the test starts a ConfigServer.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Isolated
{
    public static string NewPrefs()
    {
        return Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid() + ".json");
    }

    /// <summary>Runs a static test body in a new game; pass the same prefs file to start again.</summary>
    public static void Run(Action body, string prefs = null)
    {
        Run(body, prefs, null);
    }

    public static void Run<T>(Action<T> body, T argument)
    {
        Run(body, null, new object[] { argument });
    }

    static void Run(Delegate body, string prefs, object[] arguments)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs ?? NewPrefs());
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
        Context context = new Context();
        try
        {
            Assembly tests = context.LoadFromAssemblyPath(typeof(Isolated).Assembly.Location);
            tests.GetType(body.Method.DeclaringType.FullName)
                .GetMethod(body.Method.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(null, arguments);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }

    class Context : AssemblyLoadContext
    {
        public Context() : base(isCollectible: true)
        {
        }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }
}
