// The start: `dotnet run --project example -- N` loads scene N and reads one command a line from standard
// input until it ends or Application.Quit is called, doing the host's part: frames, taps, keys, touches.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Member uses these flags for each named step, so set and show reach public instance and
	/// static fields and properties but no non-public member.
	/// </summary>
	const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

	public static void Main(string[] args)
	{
		// args[0] is the scene index. Load builds the scene and runs its first frame before any
		// command is read. A bad index throws here, outside the per-line catch, and that ends the
		// program.
		Scenes.Load(int.Parse(args[0]));
		string line;
		// Host.quit is tested before each read, so a command that calls Application.Quit still
		// finishes and no later line runs. A null line means standard input has ended.
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines that start with # are skipped, so command files can carry
			// notes.
			if (line == "" || line.StartsWith("#")) continue;
			// Splitting drops empty entries, so several spaces act as one. An exception fails only
			// this line and the loop goes on. A TargetInvocationException from a reflected call is
			// unwrapped, so the script's own exception is the one printed.
			try { Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
			catch (TargetInvocationException e) { Host.LogException(e.InnerException); }
			catch (Exception e) { Host.LogException(e); }
		}
	}

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "frames": for (int i = 0; i < int.Parse(w[1]); i++) Host.Frame(); break;
			// Invokes the Button's listeners directly, with no frame run.
			case "click": Find(w[1]).GetComponent<Button>().onClick.Invoke(); break;
			case "set": Set(w[1], w[2], w.Skip(3).ToArray()); break;
			case "call": Call(w[1], w[2], w.Skip(3).ToArray()); break;
			// For example "show PowerTones Z_PowerTones_GUI.togs.0.isOn" prints "PowerTones
			// Z_PowerTones_GUI.togs.0.isOn = True".
			case "show": Console.WriteLine(w[1] + " " + w[2] + " = " + Show(Member(w[1], w[2], out _, out _))); break;
			// Key, touch and mouse input is pressed and one frame is run at once, because Frame
			// clears that input at its end. Axis and tilt values are held until changed, and no
			// frame is run for them.
			case "key": Host.PressKey(w[1]); Host.Frame(); break;
			case "touch": Host.PressTouch(new Vector2(Float(w[1]), Float(w[2])), Enum.Parse<TouchPhase>(w[3], true)); Host.Frame(); break;
			case "mouse": Host.PressMouse(new Vector3(Float(w[1]), Float(w[2]), 0)); Host.Frame(); break;
			case "axis": Host.HoldAxis(w[1], Float(w[2])); break;
			case "tilt": Host.HoldTilt(new Vector3(Float(w[1]), Float(w[2]), Float(w[3]))); break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	/// <summary>
	/// Host.Find, unlike GameObject.Find, also matches inactive objects, so panels that start
	/// hidden can still be addressed.
	/// </summary>
	static GameObject Find(string name) => Host.Find(name) ?? throw new ArgumentException("no object named " + name);

	/// <summary>
	/// Invariant culture makes "0.5" parse the same on any locale.
	/// </summary>
	static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// The scripts' assembly is searched before the engine's, and the first type with that simple
	/// name wins.
	/// </summary>
	static Type TypeNamed(string name) =>
		new[] { typeof(Z_PowerTones).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name)
		?? throw new ArgumentException("no type named " + name);

	// OBJ and "Comp.member[.member]": the value, with the object that holds the last member and that member.
	static object Member(string obj, string path, out object holder, out MemberInfo member)
	{
		// The first name picks a component type, or GameObject for the object itself. The rest are
		// members or list indices.
		var names = path.Split('.');
		var type = TypeNamed(names[0]);
		var go = Find(obj);
		// A missing component leaves value null, and reading a member of it then throws.
		object value = type == typeof(GameObject) ? go : go.GetComponent(type);
		holder = null;
		member = null;
		// Example: "Z_PowerTones_GUI.togs.0.isOn" reads the togs array and takes element 0 through
		// IList. It then reads isOn, leaving holder as that Toggle and member as isOn. A numeric
		// step changes holder but keeps the previous member.
		foreach (var name in names.Skip(1))
		{
			holder = value;
			if (int.TryParse(name, out int index)) value = ((IList)value)[index];
			else
			{
				// First throws when no public member has that name.
				member = type.GetMember(name, Members).First();
				value = member is FieldInfo f ? f.GetValue(holder) : ((PropertyInfo)member).GetValue(holder);
			}
			// The next step is looked up on the runtime type of the value just read. A null value
			// makes it object, which has none of the scripts' members.
			type = value?.GetType() ?? typeof(object);
		}
		return value;
	}

	static void Set(string obj, string path, string[] words)
	{
		// Only the final member is written, on the object that holds it, with the words parsed to
		// that member's type.
		Member(obj, path, out var holder, out var member);
		if (member is FieldInfo f) f.SetValue(holder, Parse(f.FieldType, words));
		else ((PropertyInfo)member).SetValue(holder, Parse(((PropertyInfo)member).PropertyType, words));
	}

	static void Call(string obj, string path, string[] args)
	{
		var names = path.Split('.');
		var target = Find(obj).GetComponent(TypeNamed(names[0]));
		// The method is chosen by name and parameter count only, taking the first match in
		// GetMethods order.
		var method = target.GetType().GetMethods().First(m => m.Name == names[1] && m.GetParameters().Length == args.Length);
		// Each argument is one word, parsed to the type of the parameter at its position.
		var result = method.Invoke(target, method.GetParameters().Select((p, i) => Parse(p.ParameterType, new[] { args[i] })).ToArray());
		// A returned IEnumerator is started as a coroutine on the target, so the player loop steps
		// it in later frames.
		if (result is IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
	}

	// bool, int, float, double, string (the rest of the line, quotes stripped), enum name, Vector3 as x y z,
	// a GameObject by name.
	static object Parse(Type type, string[] words)
	{
		// A string takes all remaining words joined by single spaces, then has quote marks trimmed
		// from both ends: "a  b" arrives as two words and becomes a b.
		if (type == typeof(string)) return string.Join(" ", words).Trim('"');
		if (type == typeof(Vector3)) return new Vector3(Float(words[0]), Float(words[1]), Float(words[2]));
		if (type == typeof(GameObject)) return Find(words[0]);
		// Enum names must match case here, unlike the touch phase parsed in Run.
		if (type.IsEnum) return Enum.Parse(type, words[0]);
		// Everything else goes through Convert.ChangeType, so a bool takes true or false and
		// numbers use invariant culture.
		return Convert.ChangeType(words[0], type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Seven significant digits in invariant culture keep printed values short and stable: 0.1f
	/// prints as 0.1.
	/// </summary>
	static string Show(object value) => value switch
	{
		float f => f.ToString("G7", CultureInfo.InvariantCulture),
		double d => d.ToString("G7", CultureInfo.InvariantCulture),
		null => "null",
		_ => value.ToString()
	};
}
