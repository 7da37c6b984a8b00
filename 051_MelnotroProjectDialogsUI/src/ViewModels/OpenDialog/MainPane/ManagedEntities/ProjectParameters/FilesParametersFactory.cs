/*
 * Turns grouped project parameters into file-count view models for display. The "Type of project"
 * parameter is removed, and its value is used only in the schematic caption. Every other parameter
 * becomes one entry with a count parsed from its value, a pluralised caption and an icon looked up
 * by document kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Dxp.Interfaces;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities.ProjectParameters
{
    public class FilesParametersFactory
    {
        /// <summary>
        /// Separates the schematic caption from the project type.
        /// </summary>
        private const char EnDash = '–';
        private readonly IIconProvider iconProvider;

        public FilesParametersFactory(IIconProvider iconProvider)
        {
            this.iconProvider = iconProvider;
        }

        public IEnumerable<FilesParameterViewModel> FromProjectCategoryParameters(IEnumerable<GroupedParameterViewModel> projectCategoryParameters)
        {
            // Only the first match is removed; with no type parameter, a null type value is passed
            // on.
            var projectTypeParameter = projectCategoryParameters.FirstOrDefault(param => param.Name == "Type of project");

            // The query is lazy, so entries are built, and unsupported names throw, only when the
            // result is enumerated, and again on each enumeration.
            var filesParameters = projectCategoryParameters
                .Where(param => param != projectTypeParameter)
                .Select(param => CreateFilesParameter(param, projectTypeParameter?.Value));
            return filesParameters;
        }

        private FilesParameterViewModel CreateFilesParameter(GroupedParameterViewModel param, string projectTypeParameterValue)
        {
            var fileCount = GetFileCount(param);
            GetIconInfo(param.Name, projectTypeParameterValue, fileCount, out string filePath, out string iconText);
            var filesParameter = new FilesParameterViewModel
            {
                Name = param.Name,
                Value = param.Value,
                FileCount = fileCount.ToString(),
                Source = param.Source,
                IconPath = filePath,
                IconText = iconText
            };
            return filesParameter;
        }

        /// <summary>
        /// The count is the leading number of a value with at least two space-separated parts. "3
        /// files" gives 3, while "3", "many files", null or empty give 0.
        /// </summary>
        private int GetFileCount(GroupedParameterViewModel param)
        {
            int fileCount = 0;
            if (!string.IsNullOrEmpty(param.Value))
            {
                var items = param.Value.Split(' ');
                if (items.Length > 1 && int.TryParse(items[0], out int count))
                {
                    fileCount = count;
                }
            }
            return fileCount;
        }

        /// <summary>
        /// Only the four file parameter names are accepted; any other name throws
        /// ArgumentException. For example, "SCH files" with count 2 and type "Flat" gives "2
        /// schematic files – flat type".
        /// </summary>
        private void GetIconInfo(string parameterName, string projectTypeParameterValue, int fileCount, out string iconPath, out string iconText)
        {
            string fileType;
            switch (parameterName)
            {
                case "SCH files":
                    fileType = "SCH";
                    // A null project type leaves nothing between the dash and "type".
                    iconText = new PluralText($"{fileCount} schematic file", fileCount).ToString()
                        + $" {EnDash} {projectTypeParameterValue?.ToLower()} type";
                    break;
                case "PCB files":
                    fileType = "PCB";
                    iconText = new PluralText($"{fileCount} PCB file", fileCount).ToString();
                    break;
                case "OUTPUTJOB files":
                    fileType = "OUTPUTJOB";
                    iconText = new PluralText($"{fileCount} output job file", fileCount).ToString();
                    break;
                case "BOM files":
                    fileType = "BOM";
                    iconText = new PluralText($"{fileCount} BOM file", fileCount).ToString();
                    break;
                default:
                    throw new ArgumentException(nameof(parameterName));
            }

            // The icon path is looked up by document kind at the Size24 image size.
            iconPath = iconProvider.GetIconPathByDocumentKind(fileType, ImageSize.Size24);
        }
    }

    /// <summary>
    /// Adds "s" for any count except 1, so 0 and 2 read plural. The count is not inserted, so the
    /// text must already contain it.
    /// </summary>
    internal class PluralText
    {
        private readonly string text;
        private readonly int value;

        public PluralText(string text, int value)
        {
            this.text = text;
            this.value = value;
        }

        public override string ToString()
        {
            if (value == 1)
            {
                return text;
            }
            return text + "s";
        }
    }
}
