/*
 * Lists Xcode source-tree anchors that a project file path can be resolved against.
 */
namespace UnityEditor.XCodeEditor
{
	public enum TreeEnum
	{
		ABSOLUTE,
		GROUP,
		BUILT_PRODUCTS_DIR,
		DEVELOPER_DIR,
		SDKROOT,
		SOURCE_ROOT,
	}
}
