// Stand-in for SQLiteNetExtensions: the one-to-many relation over sqlite-net, read and written for
// real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class OneToManyAttribute : IgnoreAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : IndexedAttribute
    {
        public ForeignKeyAttribute(Type foreignType) { ForeignType = foreignType; }

        public Type ForeignType { get; }
    }
}

namespace SQLiteNetExtensions.Extensions
{
    public static class ReadOperations
    {
        /// <summary>
        /// There is no recursive option here: SQLiteNetExtensions' GetAllWithChildren takes a
        /// recursive flag, while this stub always loads one level of children.
        /// </summary>
        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn, Expression<Func<T, bool>> filter = null) where T : new()
        {
            var items = (filter == null ? conn.Table<T>() : conn.Table<T>().Where(filter)).ToList();
            foreach (var item in items) GetChildren(conn, item);
            return items;
        }

        /// <summary>Fills each one-to-many list with the rows whose foreign key is the item's key.</summary>
        static void GetChildren(SQLiteConnection conn, object item)
        {
            var mapping = conn.GetMapping(item.GetType());
            foreach (var (property, childMapping, foreignKey) in WriteOperations.Relations(conn, item.GetType()))
            {
                var list = (IList)Activator.CreateInstance(property.PropertyType);
                foreach (var child in conn.Query(childMapping, $"select * from \"{childMapping.TableName}\" where \"{childMapping.FindColumnWithPropertyName(foreignKey.Name).Name}\" = ?", mapping.PK.GetValue(item)))
                    list.Add(child);
                property.SetValue(item, list);
            }
        }
    }

    public static class WriteOperations
    {
        /// <summary>Writes the item and points each child of its one-to-many lists at it.</summary>
        public static void UpdateWithChildren(this SQLiteConnection conn, object element)
        {
            conn.Update(element);
            var key = conn.GetMapping(element.GetType()).PK.GetValue(element);
            foreach (var (property, childMapping, foreignKey) in Relations(conn, element.GetType()))
            {
                foreach (var child in (IEnumerable)property.GetValue(element) ?? new object[0])
                {
                    childMapping.FindColumnWithPropertyName(foreignKey.Name).SetValue(child, key);
                    conn.Update(child);
                }
            }
        }

        /// <summary>
        /// Only OneToMany properties are followed. SQLiteNetExtensions also reads and writes
        /// OneToOne, ManyToOne and ManyToMany relations, which this stub skips.
        /// </summary>
        internal static IEnumerable<(PropertyInfo, TableMapping, PropertyInfo)> Relations(SQLiteConnection conn, Type type)
        {
            foreach (var property in type.GetProperties().Where(p => p.GetCustomAttribute<OneToManyAttribute>() != null))
            {
                var childType = property.PropertyType.GetGenericArguments()[0];
                var foreignKey = childType.GetProperties().First(p => p.GetCustomAttribute<ForeignKeyAttribute>()?.ForeignType == type);
                yield return (property, conn.GetMapping(childType), foreignKey);
            }
        }
    }
}
