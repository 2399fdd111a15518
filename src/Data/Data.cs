// Headquarter and LevelDirector import the namespace Data; the game's tables live in AlbeVex (the
// configs), so the namespace holds nothing.
namespace Data
{
}
