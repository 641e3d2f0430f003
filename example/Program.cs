// Entry: SCENE [PREFS_FILE] < commands
if (args.Length < 1) { System.Console.Error.WriteLine("usage: SCENE [PREFS_FILE] < commands"); return 1; }
// A second argument names the prefs file; without it, null is passed.
Runner.Start(args[0], args.Length > 1 ? args[1] : null);
Runner.Run(System.Console.In);
return 0;
