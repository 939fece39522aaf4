using System;
using System.ComponentModel;

namespace Partage.Helpers;

public static class EnumUtils
{
    /// <summary>
    /// Obtient la valeur énum correspondant à la description protégée
    /// </summary>
    /// <typeparam name="TEnumType"></typeparam>
    /// <param name="description"></param>
    /// <returns></returns>
    public static object ObtenirEnumParDescription<TEnumType>(string description)
    {
        var enumType = typeof(TEnumType);

        // On vérifie que l'on a bien affaire à un enum
        if (!enumType.IsEnum)
        {
            throw new InvalidOperationException();
        }

        // On boucle sur les attributs pour trouver l'attribut enum correspondant à la description
        foreach (var field in enumType.GetFields())
        {
            if (Attribute.GetCustomAttribute(field,
                    typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
            {
                if (attribute.Description == description)
                {
                    return (TEnumType)field.GetValue(null)!;
                }
            }
        }
        
        // Si on a pas trouvé la valeur via les attributs
        // On va chercher la valeur dans les noms d'énum (En cas de valeur numérique)
        foreach (TEnumType enumValue in Enum.GetValues(typeof(TEnumType)))
        {
            if (enumValue.ToString() == description)
            {
                return enumValue;
            }
        }
        
        return null!;
    }
    
    /// <summary>
    /// Obtient la description d'une valeur énum
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string ToDescription(this Enum value)
    {
        var field = value.GetType().GetField(value.ToString());

        // On vérifie que le field n'est pas null
        if (field == null)
        {
            throw new NullReferenceException("L'énumération ne contient pas la valeur recherchée");
        }


        // On obtient la description via l'attribut
        var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
        if (attribute != null)
        {
            return attribute.Description;
        }

        // Si on a pas de description, on envoi la string de l'énum (En cas de valeur numérique)
        return value.ToString();
    }

    /// <summary>
    /// Force une variable en objet énum dans un format indiqué
    /// </summary>
    /// <param name="o"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T Convert<T>(object o)
    {
        return (T)Enum.ToObject(typeof(T), o);
    }
}
