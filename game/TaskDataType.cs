/// <summary>
/// Which field of a task TaskDataManage.GetData returns; the order is TaskData's.
/// </summary>
public enum TaskDataType
{
    TaskType,
    Plan,
    ObjectID,
    SubQuest,
    Activate,
    TimeLimit
}
