// Stand-in for the Apple platform's Core Image (see stubs/README.md): the code imports it and
// uses none of it, so it holds nothing the code can reach.
namespace CoreImage
{
	static class Imported
	{
	}
}
