/*
 * Builds two tables inside a project's DataSet: one row per loaded batch of codes with an
 * auto-numbered Id, and a code table with an integer HonestSignId and a string Code column, with
 * no relation or constraint between them. Each method adds its table by name, so calling one twice
 * on the same DataSet fails as a duplicate table name.
 */
using Common;
using System;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations;

namespace HonestSign.Controls
{
    public class Helpers
    {
        public static DataTable CreateHonestSignTable(Project project)
        {
            var honestSigns = new DataTable("HonestSigns");

            // New rows that get no Id are numbered 1, 2, 3 and so on, and Unique plus AllowDBNull
            // false reject a repeated or missing Id.
            var columnId = new DataColumn("Id", typeof(Int32))
            {
                Unique = true,
                AllowDBNull = false,
                AutoIncrement = true,
                AutoIncrementSeed = 1,
                AutoIncrementStep = 1
            };
            honestSigns.Columns.Add(columnId);
            columnId.Caption = "Идентификатор";

            honestSigns.Columns.Add(new DataColumn("Name", typeof(string)) { Caption = "Наименование" });
            honestSigns.Columns.Add(new DataColumn("SourceFilePath", typeof(string)) { Caption = "Путь к файлу источнику кодов" });
            honestSigns.Columns.Add(new DataColumn("Count", typeof(Int32)) { Caption = "Количество кодов" });
            honestSigns.Columns.Add(new DataColumn("LoadDateTime", typeof(DateTime)) { Caption = "Дата и время загрузки" });

            // The table is both attached to the project and returned, so the caller can fill it
            // straight away.
            project.DataSet.Tables.Add(honestSigns);

            return honestSigns;
        }

        public static void CreateHonestSignCodesTable(Project project)
        {
            var honestSignCodes = new DataTable("HonestSignCodes");

            // HonestSignId is not unique, so many code rows can share one value.
            var columnId = new DataColumn("HonestSignId", typeof(Int32));
            honestSignCodes.Columns.Add(columnId);

            honestSignCodes.Columns.Add(new DataColumn("Code", typeof(string)));

            project.DataSet.Tables.Add(honestSignCodes);
        }
    }
}
