public enum DefaultSkinNames
{
	None, // the plain skeleton
	Dafault,
	friday,
	brba,
	mariachi,
	vegas,
	alaska,
	bagpiper
}
