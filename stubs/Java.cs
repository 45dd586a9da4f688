// Stand-in for Java.Lang, Java.Lang.Reflect and Java.Interop: objects, reflection on their fields, runnables, exit.
using System.Reflection;
using Android.App;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Class Class => new Class(GetType());
        public void Dispose() { }
    }

    public class Class(Type type) : Object
    {
        public Reflect.Field GetDeclaredField(string name) => new Reflect.Field(type.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
    }

    public class Runnable(Action action) : Object
    {
        public void Run() => action();
    }

    public static class JavaSystem
    {
        // What ends the process; a test puts its own here, so that the test host lives.
        public static Action<int> Halt = Environment.Exit;

        public static void Exit(int status)
        {
            Launcher.Show("exit");
            Halt(status);
        }
    }
}

namespace Java.Lang.Reflect
{
    public class Field(FieldInfo field) : Object
    {
        public bool Accessible;
        public void SetBoolean(Object obj, bool z) => field.SetValue(obj, z);
    }
}

namespace Java.Interop
{
    public class ExportAttribute : Attribute { }
}
