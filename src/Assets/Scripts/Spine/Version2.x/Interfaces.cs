/*
 * Declares contracts for applying timelines to a skeleton and for loading or unloading atlas page
 * textures.
 */
namespace Spine
{
public interface Timeline
{
	void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
}

public interface TextureLoader
{
	void Load (AtlasPage page, string path);
	void Unload (object texture);
}
}
