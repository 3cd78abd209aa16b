/// <summary>
/// Kind of a quest objective, cast from the "TaskType" number of the task data and the "questType"
/// number of the scene config.
/// </summary>
// Numbered from 0 in QuestElement's switch order; 0 (destroy) is the "normal task" of TaskData's notes.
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
