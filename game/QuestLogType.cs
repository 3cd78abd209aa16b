/// <summary>
/// Kind of a quest objective, cast from the "TaskType" number of the task data and the "questType"
/// number of the scene config.
/// </summary>
public enum QuestLogType
{
    MODEL_TYPE_DESTROY = 0,
    MODEL_TYPE_CAPTURE = 1,
    MODEL_TYPE_RESCUE = 2,
    MODEL_TYPE_ESCORT = 3,
    MODEL_TYPE_FIX = 4,
    MODEL_TYPE_DEFENSE = 5,
    MODEL_TYPE_OTHER = 6
}
