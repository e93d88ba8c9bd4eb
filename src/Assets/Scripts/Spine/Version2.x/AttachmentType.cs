/*
 * Names five attachment kinds, numbered in declared order from Region (0) to Path (4).
 */
namespace Spine
{
public enum AttachmentType
{
	Region,
	Boundingbox,
	Mesh,
	Linkedmesh,
	Path
}
}
