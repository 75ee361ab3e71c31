/*
 * Schedules the app named in the first argument at the second argument's parsed time.
 */
#:project ../src/Win32
Win32.Win32Helper.RunAppAtTime(args[0], System.DateTime.Parse(args[1]));
