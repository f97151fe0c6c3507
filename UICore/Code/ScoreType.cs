/*
 * Kinds of score in a test result; ResultItem shows the overall score and three part scores.
 */
namespace UICore.Code
{
    public enum ScoreType
    {
        UNKNOWN,
        DEMO,
        GAME_TEST_1,
        GAME_TEST_2,
        PHYSICS_TEST,
        COMBINED_TEST,
        OVERALL_SCORE,
        GRAPHICS_SCORE,
        PHYSICS_SCORE,
        COMBINED_SCORE
    }
}
