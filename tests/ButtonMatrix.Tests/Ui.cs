using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ButtonMatrix.Tests
{
    /// <summary>
    /// Finds controls and raises their events as a user's click, key or wheel would.
    /// </summary>
    static class Ui
    {
        public static T Find<T>(Control root, Func<T, bool> match = null) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                T t = c as T;
                if (t != null && (match == null || match(t))) return t;
                T inner = Find(c, match);
                if (inner != null) return inner;
            }
            return null;
        }

        public static void Raise(Control c, string strOnEvent, EventArgs e)
        {
            MethodInfo m = typeof(Control).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .First(x => x.Name == strOnEvent && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == e.GetType());
            m.Invoke(c, new object[] { e });
        }

        public static void Click(Control root, string strText)
        {
            Raise(Find<Label>(root, l => l.Text == strText), "OnClick", EventArgs.Empty);
        }

        public static void Key(Control c, Keys key)
        {
            Raise(c, "OnKeyDown", new KeyEventArgs(key));
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// A field's value, private or not.
        /// </summary>
        public static T Get<T>(object o, string strField)
        {
            return (T)o.GetType().GetField(strField, Any).GetValue(o);
        }

        /// <summary>
        /// Calls a method, private or not, that has no overload of the same name.
        /// </summary>
        public static object Call(object o, string strMethod, params object[] args)
        {
            return o.GetType().GetMethods(Any).Single(m => m.Name == strMethod && m.GetParameters().Length == args.Length).Invoke(o, args);
        }
    }
}
