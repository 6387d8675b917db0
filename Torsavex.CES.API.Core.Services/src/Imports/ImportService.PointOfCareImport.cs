/*
 * Imports points of care from the "Pontos Atendimento" worksheet of an uploaded Excel workbook,
 * one row per point of care, beneath a parent organization that must already exist. Each row is
 * matched against the database and against rows already handled, a point of care is created if
 * needed, then updated from the cell values and moved through the record states towards Approved.
 * Progress and accumulated error text are written to the import-status cache and pushed to the
 * user's SignalR connection after every row. The final workbook is saved and the persisted
 * import-status record is updated with its file name. Row failures are collected rather than
 * stopping the import.
 */
namespace Torsavex.CES.API.Core.Services.Imports
{
	#region Usings

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Threading.Tasks;
	using Torsavex.CES.API.Core.Data.Entities.ImportStatus;
	using Torsavex.CES.API.Core.Data.Entities.Organizations;
	using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
	using Torsavex.CES.API.Core.Data.Interfaces.ImportStatus;
	using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
	using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
	using Torsavex.CES.API.Core.Domain.Enums;
	using Torsavex.CES.API.Core.Domain.Extensions;
	using Torsavex.CES.API.Core.Domain.Helpers;
	using Torsavex.CES.API.Core.Domain.Models;
	using Torsavex.CES.API.Core.Domain.Models.Imports;
	using Torsavex.CES.API.Core.Domain.Models.PointsOfCare;
	using Torsavex.CES.API.Core.Domain.Models.PointsOfCare.Settings;
	using Torsavex.CES.API.Core.Logger;
	using Torsavex.CES.API.Core.Services.Interfaces.Imports;
	using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
	using LinqKit;
	using Microsoft.AspNetCore.SignalR;
	using Microsoft.EntityFrameworkCore;
	using Microsoft.Extensions.DependencyInjection;
	using OfficeOpenXml;

	#endregion Usings

	/// <summary>The import service class</summary>
	/// <seealso cref="T:Torsavex.CES.API.Core.Services.Interfaces.Imports.IImportService"/>
	public partial class ImportService : IImportService
	{
		#region Public Methods

		/// <summary>
		/// Runs the whole import for one uploaded file; newId keys both the cached and the stored
		/// import status, and projectStartDate is the start date used when column 5 is empty.
		/// </summary>
		private async Task ImportAsync(ImportModel model, string newId, DateTime projectStartDate)
		{
			// Any failure outside the per-row handling lands in the outer catch, so the caller
			// never sees an exception from this method.
			try
			{
				// The services and repositories below are resolved from a scope created here and
				// disposed when the method ends.
				using var scope = this.serviceProvider.CreateScope();

				var pointOfCareService = scope.ServiceProvider.GetRequiredService<IPointOfCareService>();

				IPointOfCareRepository pointOfCareRepository = scope.ServiceProvider.GetRequiredService<IPointOfCareRepository>();

				IOrganizationRepository tutelageRepository = scope.ServiceProvider.GetRequiredService<IOrganizationRepository>();

				IImportStatusRepository importStatusRepository = scope.ServiceProvider.GetRequiredService<IImportStatusRepository>();

				// The SignalR connection id is looked up by the user's id concatenated with the
				// username; an empty result just disables the push notifications below.
				string hubId = await CacheManager.SignalRSessions.GetAsync(model.UserIdentity.Id + model.UserIdentity.Username);

				// Create the eppluss package from the stream of the file
				using var xlPackage = CreatePackage(model);

				ExcelWorksheet ws = xlPackage.Workbook.Worksheets["Pontos Atendimento"];

				if (ws == null)
				{
					// A missing main sheet aborts the import before any status record is created.
					throw new Exception($"Cannot find Worksheet: Pontos Atendimento");
				}

				// Create the Metadata for the Enums
				var channelTypeEnumMeta = CreateMetadata(xlPackage.Workbook.Worksheets["Tipo_Canal"]);
				// Each metadata object is later passed to GetValue<int?> to turn the division
				// columns 11 to 13 into ids, while the channel-type metadata serves column 2.
				var divisionsIslandEnumMeta = CreateMetadata(xlPackage.Workbook.Worksheets["Divisões.Ilha"]);
				var divisionsCountyEnumMeta = CreateMetadata(xlPackage.Workbook.Worksheets["Divisões.Concelho"]);
				var divisionsParishEnumMeta = CreateMetadata(xlPackage.Workbook.Worksheets["Divisões.Freguesia"]);

				// List for the control of pontosAtendimento and entidadesTutelares
				var poaAndEt = new List<Object>();
				// Holds only entries that were found in the database, so a later row with the same
				// name pair can be rejected instead of reused.
				var existingPointsOfCare = new HashSet<Object>();

				var messages = new StringBuilder();

				// Row 1 is the header, so data rows run from 2 to End.Row; with 11 used rows there
				// are 10 objects.
				var totalObjects = ws.Dimension.End.Row - 1;

				var importStatus = new ImportStatus
				{
					PKImportStatusId = newId,
					FKUserId = model.UserIdentity.Id,
					CreatedDate = DateTime.Now,
					TotalObjects = totalObjects,
					FilenameInitial = model.Name
				};

				// The initial status is cached and then persisted, so progress can be polled
				// before the first row is processed.
				await CacheManager.ImportStatus.SetAsync(newId, importStatus.Serialized);

				await importStatusRepository.AddAsync(importStatus);

				Log.OnInfo("Initiating Processing PointOfCare Import");

				for (int i = 2; i <= ws.Dimension.End.Row; i++)
				{
					// Progress is computed before the row runs: with 10 objects, row 2 reports 10%
					// and row 11 reports 100%. When there are no data rows the loop never
					// executes, so totalObjects is never used as a divisor.
					importStatus.Status = ((i - 1) * 100) / totalObjects;
					importStatus.Errors = messages.ToString();

					await CacheManager.ImportStatus.SetAsync(newId, importStatus.Serialized);

					// Progress is pushed only when a connection id was found for this user.
					if (!string.IsNullOrEmpty(hubId) && this.notificationsHubContext.Clients.Client(hubId) != null)
						await this.notificationsHubContext.Clients.Client(hubId).SendAsync("SendImportStatus", importStatus.Serialized);

					Object parentModel = null;

					// Column 3 holds the point-of-care name and column 1 the parent organization
					// name; both are required.
					var poaName = GetValue(ws.Cells[i, 3], "");
					var etName = GetValue(ws.Cells[i, 1], "");

					try
					{
						if (string.IsNullOrEmpty(poaName))
						{
							SetError(ws, i, messages, $"Necessário preencher nome do pontoAtendimento na linha {i}");

							continue;
						}

						if (string.IsNullOrEmpty(etName))
						{
							SetError(ws, i, messages, $"Necessário preencher nome da entidade tutelar na linha {i}");

							continue;
						}

						// Verify if the pa. exists in the database
						if (!poaAndEt.ContainsName(poaName, etName))
						{
							// Check if the POA exists
							var pap = pointOfCareRepository.Select().Include(x => x.PointOfCareTexts).Include(x => x.FkOrganizationParent).ThenInclude(x => x.OrganizationTexts);

							// Both names are compared in lower case against the "pt" texts, so a
							// match needs the point of care and its parent organization to agree
							// with the row.
							var pointOfCare = await pap.Where(o => o.PointOfCareTexts.Any(t => t.Language == "pt" && EF.Functions.Like(t.Name.ToLower(), poaName.ToLower())) && o.FkOrganizationParent.OrganizationTexts.Any(t => t.Language == "pt" && EF.Functions.Like(t.Name.ToLower(), etName.ToLower()))).FirstOrDefaultAsync();

							if (pointOfCare != null)
							{
								parentModel = poaAndEt.AddNew(new Object
								{
									Name = poaName,
									IdVersion = new IdVersion(pointOfCare.PkPointOfCareId, pointOfCare.PkPointOfCareVersion),
									ParentName = etName,
									ParentIdVersion = new IdVersion(pointOfCare.FkOrganizationParentId, pointOfCare.FkOrganizationParentVersion)
								});

								// An existing record is still added to poaAndEt before the row is
								// marked, so later rows with the same pair are rejected too.
								existingPointsOfCare.Add(parentModel);
								// A point of care that already exists in the database is never
								// updated by the import; the row is only reported.
								SetError(ws, i, messages, $"Já existe na base de dados um pontoAtendimento com o nome {poaName} com a entidade tutelar {etName} igual na linha {i}");

								continue;
							}
						}
						else if (existingPointsOfCare.Contains(poaAndEt.Get(poaName, etName)))
						{
							SetError(ws, i, messages, $"Já existe na base de dados um pontoAtendimento com o nome {poaName} com a entidade tutelar {etName} igual na linha {i}");

							continue;
						}

						// Verify if the entidade tutelar exists in the database
						if (!poaAndEt.ContainsParentName(etName))
						{
							// The parent organization is queried only the first time its name
							// appears; later rows reuse the entry stored in poaAndEt.
							var organization = await tutelageRepository.Select().Include(x => x.OrganizationTexts).Where(o => o.OrganizationTexts.Any(t => t.Language == "pt" && EF.Functions.Like(t.Name.ToLower(), etName.ToLower()))).FirstOrDefaultAsync();

							if (organization == null)
							{
								SetError(ws, i, messages, $"Ainda não existe esta entidade tutelar com o nome {etName} na linha {i}");

								continue;
							}

							// This parent-only entry has no Name, so it is later found by
							// GetParent but not by ContainsName.
							poaAndEt.Add(new Object
							{
								ParentName = etName,
								ParentIdVersion = new IdVersion(organization.PkOrganizationId, organization.PkOrganizationVersion)
							});
						}

						// Filled only when a new point of care is created in this row.
						GenericApiResponse poaResult = null;

						// At this point the pair is either unknown, which means create it, or was
						// created by an earlier row, which means reuse it.
						if (!poaAndEt.ContainsName(poaName, etName))
						{
							var poaModel = new PointOfCareCreateModel
							{
								Texts = new List<PointOfCareTextsModel>
								{
									new PointOfCareTextsModel
									{
										// Only the Portuguese text is filled from columns 4, 8, 9,
										// 18, 19 and 23; the English entry carries just its
										// language code.
										Language = LanguagesEnum.pt.ToString(),
										Abreviation = GetValue(ws.Cells[i, 4]),
										Name = poaName,
										Description = GetValue(ws.Cells[i, 8]),
										VersionComments = GetValue(ws.Cells[i, 19]),
										AttendanceRestrictions = GetValue(ws.Cells[i, 18]),
										OpeningHours = GetValue(ws.Cells[i, 23]),
										PreConditions = GetValue(ws.Cells[i, 9])
									},
									new PointOfCareTextsModel
									{
										Language = LanguagesEnum.en.ToString()
									}
								},
								UserIdentity = model.UserIdentity
							};

							poaResult = await pointOfCareService.CreateAsync(poaModel);

							if (poaResult.Code != ErrorCodes.Successfull)
							{
								// This failure is appended to messages directly instead of going
								// through SetError with the worksheet row.
								messages.AppendLine($"Erro na criação do pontoAtendimento com o nome {poaName} na linha {i}: {poaResult.Description}");

								continue;
							}

							// The new record's id and version are stored with the cached parent
							// id, so repeated rows for this pair take the reuse branch.
							var data = poaResult.Data;

							// Set the version
							parentModel = poaAndEt.AddNew(new Object
							{
								Name = poaName,
								IdVersion = new IdVersion(data.PkPointOfCareId, data.PkPointOfCareVersion),
								ParentName = etName,
								ParentIdVersion = poaAndEt.GetParent(etName).ParentIdVersion
							});
						}
						else
							parentModel = poaAndEt.Get(poaName, etName);

						// Get the data by the id
						var poacGetResult = await pointOfCareService.GetAsync(new PointOfCareGetModel { PointOfCareId = parentModel.IdVersion.Id, PointOfCareVersion = parentModel.IdVersion.Version, UserIdentity = model.UserIdentity });

						// The current record is fetched so that its texts and its record state
						// drive the update and the state transitions below.
						if (poacGetResult.Code != ErrorCodes.Successfull)
						{
							SetError(ws, i, messages, $"Erro na obtenção do pontoAtendimento com o nome {poaName} na linha {i}: {poacGetResult.Description}");


							continue;
						}

						// The update keeps the fetched texts and fills the remaining fields from
						// the row, with defaults for empty cells. For example, an empty column 5
						// takes projectStartDate, column 6 becomes null, column 7 becomes true,
						// and the address falls back to the fixed values shown.
						var poacResult = poacGetResult.Data as PointOfCareGetResultModel;
						// Update the POA
						var poaUpdateModel = new PointOfCareUpdateModel
						{
							PointOfCareId = parentModel.IdVersion.Id,
							PointOfCareVersion = parentModel.IdVersion.Version,
							StartDate = GetValue(ws.Cells[i, 5], projectStartDate),
							EndDate = GetValue<DateTime?>(ws.Cells[i, 6], null),
							PointOfCareActive = GetBoolValue(ws.Cells[i, 7], true),
							Channel = new ChannelModel
							{
								ChannelTypeId = GetValue<int?>(channelTypeEnumMeta, ws.Cells[i, 2], (int)ChannelTypeEnum.Healthcare)
							},
							Address = new AddressModel
							{
								ZipCode = GetValue(ws.Cells[i, 10], "0000-000"),
								IslandId = GetValue<int?>(divisionsIslandEnumMeta, ws.Cells[i, 11], (int)IslandsEnum.SaoMiguel),
								CountyId = GetValue<int?>(divisionsCountyEnumMeta, ws.Cells[i, 12], (int)CountiesEnum.PontaDelgada),
								ParishId = GetValue<int?>(divisionsParishEnumMeta, ws.Cells[i, 13], (int)ParishesEnum.PontaDelgada),
								Locality = GetValue(ws.Cells[i, 14], "Ponta Delgada"),
								Address = GetValue(ws.Cells[i, 15], "Rua Exemplo, 1"),
								Latitude = GetValue(ws.Cells[i, 16], "0,00000000"),
								Longitude = GetValue(ws.Cells[i, 17], "0,00000000")
							},
							Texts = poacResult.Texts,
							Organization = new IdVersion
							{
								Id = parentModel.ParentIdVersion?.Id,
								Version = parentModel.ParentIdVersion?.Version
							},
							UserIdentity = model.UserIdentity,
							Generic1 = GetValue(ws.Cells[i, 20]),
							Generic2 = GetValue(ws.Cells[i, 21]),
							Generic3 = GetValue(ws.Cells[i, 22])
						};

						// The update uses the id and version the record had before this row,
						// whether it was just created or reused.
						var poaUpdateResult = await pointOfCareService.UpdateAsync(poaUpdateModel);

						if (poaUpdateResult.Code != ErrorCodes.Successfull)
						{
							SetError(ws, i, messages, $"Erro na actualização do pontoAtendimento com o nome {poaName} na linha {i}: {poaUpdateResult.Description}");

							continue;
						}

						if (poaUpdateResult.Data != null)
						{
							var dataP = poaUpdateResult.Data;
							// The update can return a new id or version. It replaces the cached
							// one, so the state changes below and later rows for the same pair
							// address the record by its new id and version.
							parentModel.IdVersion = new IdVersion(dataP.PkPointOfCareId, dataP.PkPointOfCareVersion);
						}

						// The three blocks fall through one into the next because each success
						// rewrites poacResult.RecordStateTypeId. A Draft record goes Submitted,
						// then PendingApproval, then Approved in one row. A record starting in any
						// other state skips the earlier steps, and one in none of the three states
						// is left as updated.
						if (poacResult.RecordStateTypeId == (int)RecordStateTypeEnum.Draft)
						{
							var poaSubmittedResult = await pointOfCareService.ChangeStateAsync(new PointOfCareChangeStateModel()
							{
								PointOfCareId = parentModel.IdVersion.Id,
								PointOfCareVersion = parentModel.IdVersion.Version,
								RecordStateId = (int)RecordStateTypeEnum.Submitted,
								UserIdentity = model.UserIdentity
							});

							if (poaSubmittedResult.Code != ErrorCodes.Successfull)
							{
								SetError(ws, i, messages, $"Erro ao passar para Submitted do pontoAtendimento com o nome {poaName} na linha {i}: {poaSubmittedResult.Description}");

								continue;
							}
							else
								poacResult.RecordStateTypeId = (int)RecordStateTypeEnum.Submitted;
						}

						// Records that arrive already Submitted, or were just moved there, are
						// sent for approval.
						if (poacResult.RecordStateTypeId == (int)RecordStateTypeEnum.Submitted)
						{
							var poaApprovalResult = await pointOfCareService.ChangeStateAsync(new PointOfCareChangeStateModel()
							{
								PointOfCareId = parentModel.IdVersion.Id,
								PointOfCareVersion = parentModel.IdVersion.Version,
								RecordStateId = (int)RecordStateTypeEnum.PendingApproval,
								UserIdentity = model.UserIdentity
							});

							if (poaApprovalResult.Code != ErrorCodes.Successfull)
							{
								SetError(ws, i, messages, $"Erro ao passar para Approval do pontoAtendimento com o nome {poaName} na linha {i}: {poaApprovalResult.Description}");

								continue;
							}
							else
								poacResult.RecordStateTypeId = (int)RecordStateTypeEnum.PendingApproval;
						}

						// The final step requests the Approved state.
						if (poacResult.RecordStateTypeId == (int)RecordStateTypeEnum.PendingApproval)
						{
							var poaPublishResult = await pointOfCareService.ChangeStateAsync(new PointOfCareChangeStateModel()
							{
								PointOfCareId = parentModel.IdVersion.Id,
								PointOfCareVersion = parentModel.IdVersion.Version,
								RecordStateId = (int)RecordStateTypeEnum.Approved,
								UserIdentity = model.UserIdentity
							});

							// If the POA Service says is duplicated we have to handle it
							if (poaPublishResult.Code != ErrorCodes.Successfull)
							{
								// For a Duplicated result, the same transition is retried once,
								// passing the key returned in Data as OverrideDuplicate.
								if (poaPublishResult.Code == ErrorCodes.Duplicated)
								{
									var aux = poaPublishResult.Data;

									poaPublishResult = await pointOfCareService.ChangeStateAsync(new PointOfCareChangeStateModel()
									{
										PointOfCareId = parentModel.IdVersion.Id,
										PointOfCareVersion = parentModel.IdVersion.Version,
										RecordStateId = (int)RecordStateTypeEnum.Approved,
										OverrideDuplicate = aux.key,
										UserIdentity = model.UserIdentity
									});

									if (poaPublishResult.Code != ErrorCodes.Successfull)
									{
										// The retry's failure, including a second Duplicated
										// result, is reported for the row without any further
										// retry.
										SetError(ws, i, messages, $"Erro ao passar para Published do pontoAtendimento com o nome {poaName} na linha {i}: {poaPublishResult.Description}");

										continue;
									}
								}
								else
								{
									SetError(ws, i, messages, $"Erro ao passar para Published do pontoAtendimento com o nome {poaName} na linha {i}: {poaPublishResult.Description}");

									continue;
								}
							}
						}
					}
					catch (Exception ex)
					{
						// An exception in one row is recorded against that row, and the loop
						// carries on with the next.
						SetError(ws, i, messages, $"Erro ao tratar do pontoAtendimento entidade com o nome {poaName} na linha {i}: {ex.GetExceptionMessages()}");

						continue;
					}
				}

				Log.OnInfo("End Processing PointOfCare Import");

				// The final status is set to 100 and carries the complete error text, whatever the
				// last row's progress value was.
				importStatus.Status = 100;
				importStatus.Errors = messages.ToString();

				await CacheManager.ImportStatus.SetAsync(newId, importStatus.Serialized);

				if (!string.IsNullOrEmpty(hubId) && this.notificationsHubContext.Clients.Client(hubId) != null)
					await this.notificationsHubContext.Clients.Client(hubId).SendAsync("SendImportStatus", importStatus.Serialized);

				// The saved package is the same workbook that SetError received for each failed
				// row, and its returned name is stored as FilenameFinal.
				importStatus.FilenameFinal = await Save(xlPackage, model);

				// The persisted status record is updated only when the whole loop finishes; an
				// aborted import leaves it as first added, if it was added at all.
				await importStatusRepository.UpdateAsync(importStatus);
			}
			catch (Exception ex)
			{
				// The exception is logged before the cache entry is changed.
				Log.OnError(ex);

				// On failure, the cache entry for newId holds the exception message in place of
				// the serialized status.
				await CacheManager.ImportStatus.SetAsync(newId, ex.Message);
			}
		}
		#endregion Public Methods
	}
}
