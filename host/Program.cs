// Reads one command a line from standard input and prints the screen after each.
Host host = new Host();
string line;
while ((line = System.Console.ReadLine()) != null && !UnityEngine.Engine.quit) {
	if (line.Trim().Length > 0) {
		System.Console.Write(host.Run(line));
	}
}
