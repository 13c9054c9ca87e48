/*
 * Extension that counts a task as successful only when it finished without a fault or a
 * cancellation.
 */
using System.Threading.Tasks;

namespace SimplePacking.Model.Common.Extensions;

public static class TaskExtensions
{
    /// <summary>
    /// Проверяет, что состояние задачи - выполнена, в том числе не отменена и не произошла ошибка
    /// </summary>
    /// <param name="task">Задача</param>
    /// <returns>Булевое значение, означающее, что состояние задачи - выполнена</returns>
    public static bool IsCompletedSuccessfuly(this Task task)
    {
        // IsCompleted is also true for faulted and cancelled tasks, so both extra checks are
        // needed.
        return task.IsCompleted && !task.IsFaulted && !task.IsCanceled;
    }
}
