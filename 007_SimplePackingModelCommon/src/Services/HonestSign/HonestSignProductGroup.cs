/*
 * Description of a product group with three values set once in the constructor. Equality and the
 * hash code both cover all three, so separately created instances with the same values compare
 * equal and hash alike. No argument is validated, and two groups whose ApiName is null still
 * compare equal when the other values match.
 */
using System;

namespace SimplePacking.Model.Common.Services.HonestSign;

/// <summary>
/// Товарная группа Честного знака
/// </summary>
public class HonestSignProductGroup
{
    /// <summary>
    /// Api-название
    /// </summary>
    public string ApiName { get; private set; }

    /// <summary>
    /// Api-значение
    /// </summary>
    public int ApiValue { get; private set; }

    /// <summary>
    /// Шаблон нанесения КМ
    /// </summary>
    public int TemplateOfMarkingCodes { get; private set; }

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="apiName">Api-название</param>
    /// <param name="apiValue">Api-значение</param>
    /// <param name="templateOfMarkingCodes">Шаблон нанесения КМ</param>
    public HonestSignProductGroup(string apiName, int apiValue, int templateOfMarkingCodes)
    {
        // The setters are private and nothing changes these values afterwards, so the hash code
        // stays stable while an instance sits in a hash set or dictionary key.
        ApiName = apiName;
        ApiValue = apiValue;
        TemplateOfMarkingCodes = templateOfMarkingCodes;
    }

    /// <summary>
    /// Проверяет на эквивалетность
    /// </summary>
    /// <param name="obj">Объект</param>
    /// <returns>Признак эквивалетности</returns>
    public override bool Equals(object? obj)
        => obj is HonestSignProductGroup hsPg
            && hsPg.ApiName == ApiName
            && hsPg.ApiValue == ApiValue
            && hsPg.TemplateOfMarkingCodes == TemplateOfMarkingCodes;

    /// <summary>
    /// Рассчитывает хэшкод
    /// </summary>
    /// <returns>Хэшкод</returns>
    public override int GetHashCode() => HashCode.Combine(ApiName, ApiValue, TemplateOfMarkingCodes);
}
