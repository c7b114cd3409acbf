using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Data;

namespace dorreZa
{
    /// <summary>
    /// Protocol helpers for packets, CRC, reply decoding, value scaling and logging. byteTX and
    /// bNumber are instance fields reused by every send, so calls on one instance must not overlap.
    /// </summary>
    public class ClassModule2
    {
        public int[] ByteRX { get => byteRX; set => byteRX = value; }

        public int[] ByteTX { get => byteTX; set => byteTX = value; }

        public int IModoTransmissao { get => iModoTransmissao; set => iModoTransmissao = value; }

        private int[] byteRX = new int[255];
        private int[] byteTX = new int[250];
        private byte[] bNumber = new byte[1];

        private int iModoTransmissao = 0;

        //FUNÇÃO: PEGAR OS DADOS VINDO DO EQUIPAMENTO QUANTIDADE VARIÁVEL DE EQPS
        public List<string> ExtracaoDosDados_VE(byte[] buffer)
        {
            // In the reply, buffer[2] holds the data length and data starts at index 3. Each pair
            // is low byte first, so 0x34, 0x12 gives 0x1234 = 4660. The length must be even.
            List<string> lDados = new List<string>();
            List<int> lDados_Aux = new List<int>();

            //Corta o que não é
            for (int i = 3; i < (buffer[2] + 3); i++)
                lDados_Aux.Add(buffer[i]);
            
            //Carrega na variável final para conversão na classe modulera
            for (int i = 0; i < lDados_Aux.Count; i += 2)
            {
                string sMontaBuffer = Convert.ToString(lDados_Aux[i + 1], 2).PadLeft(8, '0') +
                                      Convert.ToString(lDados_Aux[i], 2).PadLeft(8, '0');

                lDados.Add(Convert.ToInt32(sMontaBuffer, 2).ToString());
            }

            return lDados;
        }//fim do ExtracaoDosDados_VE

        //FUNÇÃO EXTRAIR DADOS DIRETOS
        public int ExtracaoDosDados_Direto(string sV4, string sV3, string sV2, string sV1)
        {
            // Only the number of non-empty arguments matters, and values are always read from sV1
            // upward. Returns -1 when all four are empty.
            int iNrDeStr = 0;
            int iRetVal = 0;
            if (sV1 != "") iNrDeStr++;
            if (sV2 != "") iNrDeStr++;
            if (sV3 != "") iNrDeStr++;
            if (sV4 != "") iNrDeStr++;

            if (iNrDeStr == 0)
                 return -1;
            else {
                if (iNrDeStr == 1) iRetVal = Convert.ToInt32(sV1);

                // Each part is padded to 8 bits, so sV2 "2" and sV1 "1" give 0x0201 = 513.
                if (iNrDeStr == 2)
                    iRetVal =
                    Convert.ToInt32((Convert.ToString(Convert.ToInt16(sV2),2).PadLeft(8, '0')) +
                    (Convert.ToString(Convert.ToInt16(sV1),2).PadLeft(8, '0')), 2);

                if (iNrDeStr == 3)
                    iRetVal =
                    Convert.ToInt32((Convert.ToString(Convert.ToInt16(sV3), 2).PadLeft(8, '0')) +
                    (Convert.ToString(Convert.ToInt16(sV2), 2).PadLeft(8, '0')) +
                    (Convert.ToString(Convert.ToInt16(sV1), 2).PadLeft(8, '0')), 2);

                if (iNrDeStr == 4)
                    iRetVal =
                    Convert.ToInt32((Convert.ToString(Convert.ToInt16(sV4), 2).PadLeft(8, '0')) +
                    (Convert.ToString(Convert.ToInt16(sV3), 2).PadLeft(8, '0')) +
                    (Convert.ToString(Convert.ToInt16(sV2), 2).PadLeft(8, '0')) +
                    (Convert.ToString(Convert.ToInt16(sV1), 2).PadLeft(8, '0')), 2);

                return iRetVal;
            }

        }//fim do ExtracaoDosDados_Direto

        //PROCESSO: PEGAR OS DADOS VINDO DO EQUIPAMENTO COM EXTRAÇÃO DE NLINHAS - METODO USADO PELO PROGRAMA DE Conf_MudaModoDisp
        public List<string> ExtracaoDosDados_VariosEquipamentos_ExtracaoDeNLinhas(byte[] buffer, int iNLines)
        {
            // Reads the data section as groups of iNLines bytes, low byte first. Any other iNLines
            // gives an empty list.
            List<string> lDados = new List<string>();
            List<int> lDados_Aux = new List<int>();

            //Corta o que não é
            for (int i = 3; i < (buffer[2] + 3); i++)
                lDados_Aux.Add(buffer[i]);

            #region Extrai os dados sobre o número de linhas
            //Carrega na variável final. Este não separa por linha de equipamento somente por linha de byte.
            if (iNLines == 1)
            {
                for (int i = 0; i < lDados_Aux.Count; i++)
                {
                    string sMontaBuffer = Convert.ToString(lDados_Aux[i], 2).PadLeft(8, '0');
                    lDados.Add(Convert.ToInt32(sMontaBuffer, 2).ToString());
                }
            }

            //Carrega na variável final. Este é alterado conforme a linha de equipamentos
            if (iNLines == 2)
            {
                for (int i = 0; i < lDados_Aux.Count; i += 2)
                {
                    string sMontaBuffer = Convert.ToString(lDados_Aux[i + 1], 2).PadLeft(8, '0') +
                                          Convert.ToString(lDados_Aux[i], 2).PadLeft(8, '0');
                    lDados.Add(Convert.ToInt32(sMontaBuffer, 2).ToString());
                }
            }

            //Carrega na variável final. Este é alterado conforme a linha de equipamentos
            if (iNLines == 3)
            {
                for (int i = 0; i < lDados_Aux.Count; i += 3)
                {
                    string sMontaBuffer = Convert.ToString(lDados_Aux[i + 2], 2).PadLeft(8, '0') +
                                          Convert.ToString(lDados_Aux[i + 1], 2).PadLeft(8, '0') +
                                          Convert.ToString(lDados_Aux[i], 2).PadLeft(8, '0');
                    lDados.Add(Convert.ToInt32(sMontaBuffer, 2).ToString());
                }
            }

            //Carrega na variável final. Este é alterado conforme a linha de equipamentos
            if (iNLines == 4)
            {
                // With four bytes, a set top bit yields a negative number, because Convert.ToInt32
                // reads a 32-character binary string as two's complement. FF FF FF FF gives -1.
                for (int i = 0; i < lDados_Aux.Count; i += 4)
                {
                    string sMontaBuffer = Convert.ToString(lDados_Aux[i + 3], 2).PadLeft(8, '0') +
                                          Convert.ToString(lDados_Aux[i + 2], 2).PadLeft(8, '0') +
                                          Convert.ToString(lDados_Aux[i + 1], 2).PadLeft(8, '0') +
                                          Convert.ToString(lDados_Aux[i], 2).PadLeft(8, '0');
                    lDados.Add(Convert.ToInt32(sMontaBuffer, 2).ToString());
                }
            }
            #endregion

            return lDados;
        }//fim do ExtracaoDosDados_VariosEquipamentos_ExtracaoDeNLinhas

        //FUNÇÃO: EXIBIÇÃO DOS ERROS
        public void ErrorShow(int iNrMsg)
        {
            if (iNrMsg == 1)
                MessageBox.Show("   " + ClassLanguages.RetornaMensagem("ADiferencasValoresNaoPodeUltrapassar50Posicoes!"),
                    ClassLanguages.RetornaMensagem("Atencao"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            if (iNrMsg == 2)
                MessageBox.Show("   " + ClassLanguages.RetornaMensagem("ValorInicialMaiorQueFinal"),
                    ClassLanguages.RetornaMensagem("Atencao"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }//fim do ErrorShow

        /// <summary>
        /// Column order is fixed because the row builders below write by index 0 to 5.
        /// </summary>
        public DataTable DoValuesTable()
        {
            DataTable thisDataTable = new DataTable();

            // Create new DataColumn, set DataType, ColumnName, and add to DataTable. 
            thisDataTable.Columns.Add("ID", typeof(int));
            thisDataTable.Columns.Add("ValueShow", typeof(string));
            thisDataTable.Columns.Add("Plus1000", typeof(int));
            thisDataTable.Columns.Add("DecimalPlaces", typeof(int));
            thisDataTable.Columns.Add("TXValue", typeof(string));
            thisDataTable.Columns.Add("BinaryValue", typeof(string));
            thisDataTable.TableName = "valuesTable";

            return thisDataTable;
        }//fim do DoValuesTable

        public DataRow DoValuesRow08(decimal dbValue, int iDecimalPlaces, int iPlus1000, DataTable dtValues)
        {
            // Create NEW ROW:
            DataRow thisRow = dtValues.NewRow();

            // Scales to an integer and adds the offset. 12.5 with 1 decimal place and iPlus1000
            // 1000 gives 125 + 1000 = 1125. Convert.ToInt32 rounds halves to even and throws
            // OverflowException beyond int range.
            int iValueRegistered100 =
                Convert.ToInt32(Convert.ToDouble(dbValue) * Math.Pow(10, iDecimalPlaces)) + iPlus1000;


            // PadLeft only widens, so values above 255 keep all their bits and the string can
            // exceed 8 characters.
            string sValCharsBits = Convert.ToString(iValueRegistered100, 2).PadLeft(8, '0');

            // IDs count the rows already in the table. NewRow does not add the row, so the caller
            // must add each row before building the next, or IDs repeat.
            thisRow[0] = dtValues.Rows.Count + 1;
            thisRow[1] = dbValue.ToString();
            thisRow[2] = iPlus1000;
            thisRow[3] = iDecimalPlaces;
            thisRow[4] = iValueRegistered100.ToString();
            thisRow[5] = sValCharsBits;

            return thisRow;
        }//fim do DoValuesRow08

        public DataRow DoValuesRow16(decimal dbValue, int iDecimalPlaces, int iPlus1000, DataTable dtValues)
        {
            // Create NEW ROW:
            DataRow thisRow = dtValues.NewRow();

            int iValueRegistered100 =
                Convert.ToInt32(Convert.ToDouble(dbValue) * Math.Pow(10, iDecimalPlaces)) + iPlus1000;


            // Keeps only the low 16 bits. 1125 gives "0000010001100101", and a negative value's
            // 32-character string is cut to its last 16.
            string sValCharsBits = Convert.ToString(iValueRegistered100, 2).PadLeft(16, '0');
            if (sValCharsBits.Length > 16)
                sValCharsBits = sValCharsBits.Substring(sValCharsBits.Length - 16, 16);

            thisRow[0] = dtValues.Rows.Count + 1;
            thisRow[1] = dbValue.ToString();
            thisRow[2] = iPlus1000;
            thisRow[3] = iDecimalPlaces;
            thisRow[4] = iValueRegistered100.ToString();
            thisRow[5] = sValCharsBits;

            return thisRow;
        }//fim do DoValuesRow16

        public DataRow DoValuesRow32(decimal dbValue, int iDecimalPlaces, int iPlus1000, DataTable dtValues)
        {
            // Create NEW ROW:
            DataRow thisRow = dtValues.NewRow();

            int iValueRegistered100 =
                Convert.ToInt32(Convert.ToDouble(dbValue) * Math.Pow(10, iDecimalPlaces)) + iPlus1000;


            // Negative values already give 32 characters of two's complement.
            string sValCharsBits = Convert.ToString(iValueRegistered100, 2).PadLeft(32, '0');

            thisRow[0] = dtValues.Rows.Count + 1;
            thisRow[1] = dbValue.ToString();
            thisRow[2] = iPlus1000;
            thisRow[3] = iDecimalPlaces;
            thisRow[4] = iValueRegistered100.ToString();
            thisRow[5] = sValCharsBits;

            return thisRow;
        }//fim do DoValuesRow32

        public void Save16Bits(int i16Bits)
        {
            string sCharsBits_ = Convert.ToString(i16Bits, 2).PadLeft(16, '0');
        }//fim do Save16Bits

        public int TheValueWithoutComma(string sStr, int iDecimalPlaces)
        {
            // double.Parse follows the thread's CurrentCulture, which AjustaCultura changes, so
            // the decimal separator depends on the selected language.
            double dbValue = double.Parse(sStr);
            int iValueRegistered100 = 0;

            // "12.34" with 2 places gives 1234. Decimal places other than 0 to 3 and 9 return 0.
            if (iDecimalPlaces == 0) iValueRegistered100 = Convert.ToInt32(dbValue * 1);
            if (iDecimalPlaces == 1) iValueRegistered100 = Convert.ToInt32(dbValue * 10);
            if (iDecimalPlaces == 2) iValueRegistered100 = Convert.ToInt32(dbValue * 100);
            if (iDecimalPlaces == 3) iValueRegistered100 = Convert.ToInt32(dbValue * 1000);

            // A value of 9 only rounds to a whole number.
            if (iDecimalPlaces == 9) iValueRegistered100 = Convert.ToInt32(dbValue); // WHEN Fahrenheit.....

            return iValueRegistered100;
        }//fim do TheValueWithoutComma

        /// <summary>
        /// Scale 0 passes the value through, 1 converts from Fahrenheit and 2 from Kelvin. Any
        /// other scale returns 0. For example, 212 gives 100 on scale 1, and 300 gives 26.85 on
        /// scale 2.
        /// </summary>
        public decimal ConvertToScaleCelsius(int iScale, decimal dValue)
        {
            decimal dValueConverted = 0;

            if (iScale == 0)
                dValueConverted = dValue;

            if (iScale == 1) // FAHRENHEIT;
                dValueConverted = (dValue - 32) / 1.8m;

            if (iScale == 2) // KELVIN;
                dValueConverted = dValue - 273.15m;

            return dValueConverted;
        }//fim do ConvertToScaleCelsius

        //PROCESSO: DETECTA O ID DO PRODUTO
        public void DetectaIDProduto(SerialPort sp, int iTimeOut, int iCommand, int iTransmissionMode)
        {
            //Monta o pacote para envio         
            Array.Clear(byteTX, 0, byteTX.Length);
            // The packet is start byte 200, the command, data length 1, one data byte 0, a CRC
            // over the first four bytes, and end marker 128.
            byteTX[0] = 200;
            byteTX[1] = iCommand;
            byteTX[2] = 1;               //quantity of bytes to send [max possible byte is 252 + CRC]
            byteTX[3] = 0;               //data 0
            // CalcCRC always returns 0 to 255 here, so Convert.ToByte cannot overflow.
            byteTX[4] = Convert.ToByte(CalcCRC(byteTX, 4));    //calcula o CRC. Não pode passar inteiro > 255.
            byteTX[5] = 128;

            //Envia os dados através do Serial Port
            if (!sp.IsOpen) sp.Open();
            // Mode 0 writes one byte per call and stops after the stop byte 128 at index 5; a
            // command or CRC equal to 128 does not end the packet.
            if (iTransmissionMode == 0)
            {
                //Quando Modo0
                for (int i = 0; i < (byteTX.Length); i++)
                {
                    bNumber[0] = Convert.ToByte(byteTX[i]);

                    sp.Write(bNumber, 0, 1);

                    if (byteTX[i] == 128 && i > 4)
                        break;
                }

            }//Quando:[iTransmissionMode == 0]

            if (iTransmissionMode == 1)
            {
                // Mode 1 replaces bNumber with a six-byte array, which later calls on this
                // instance reuse, and sends the packet in one write.
                bNumber = new byte[6];

                //Quando Modo 1
                if (!sp.IsOpen) sp.Open();

                //Envia o pacote completo no modo 1
                for (int i = 0; i < byteTX.Length; i++)
                {
                    bNumber[i] = Convert.ToByte(byteTX[i]);
                    if (byteTX[i] == 128 && i > 4)
                        break;
                }
                // The calling thread then blocks for iTimeOut ms so the reply can arrive. Nothing
                // is read here.
                sp.Write(bNumber, 0, bNumber.Length); //Transmite os dados contidos na array bNumber


            }//Quando:[iTransmissionMode == 1]

            //Aguarda o recebimento do pacote de resposta
            Thread.Sleep(iTimeOut);
        }//fim do DetectaIDProduto

        //PROCESSO: DETECTA O ID DO PRODUTO COM RETORNO DO CODIGO PARA AÇÃO
        public int DetectaIDProdutoComRetorno(SerialPort sp, int iTimeOut, int iCommand, int iTransmissionMode)
        {
            // Returns 1 once the 128 end marker has been sent, and 0 when the mode is neither 0
            // nor 1.
            int iRetVal = 0;

            //Monta o pacote para envio         
            Array.Clear(byteTX, 0, byteTX.Length);
            byteTX[0] = 200;
            byteTX[1] = iCommand;
            byteTX[2] = 1;               //quantity of bytes to send [max possible byte is 252 + CRC]
            byteTX[3] = 0;               //data 0
            byteTX[4] = Convert.ToByte(CalcCRC(byteTX, 4));    //calcula o CRC. Não pode passar inteiro > 255.
            byteTX[5] = 128;

            //Envia os dados através do Serial Port
            if (!sp.IsOpen) sp.Open();
            if (iTransmissionMode == 0)
            {
                //Quando Modo0
                for (int i = 0; i < (byteTX.Length); i++)
                {
                    bNumber[0] = Convert.ToByte(byteTX[i]);

                    sp.Write(bNumber, 0, 1);

                    if (byteTX[i] == 128 && i > 4)
                    {
                        iRetVal = 1;
                        break;
                    }
                }

            }//Quando:[iTransmissionMode == 0]

            if (iTransmissionMode == 1)
            {
                bNumber = new byte[6];

                //Envia o pacote completo no modo 1
                for (int i = 0; i < byteTX.Length; i++)
                {
                    bNumber[i] = Convert.ToByte(byteTX[i]);
                    if (byteTX[i] == 128 && i > 4)
                    {
                        iRetVal = 1;
                        break;
                    }
                }
                sp.Write(bNumber, 0, bNumber.Length); //Transmite os dados contidos na array bNumber


            }//Quando:[iTransmissionMode == 1]

            //Aguarda o recebimento do pacote de resposta
            Thread.Sleep(iTimeOut);

            return iRetVal;
        }//fim do DetectaIDProdutoComRetorno

        //FUNÇÃO: VALIDA A SENHA CONTRA O CÓDIGO LEMBRETE
        public bool DoPassword(string sPass, string sReminder)
        {
            // Convert.ToInt16 limits passwords to -32768..32767 and throws for other text. The 16
            // bits are split into groups of 5, 3, 4 and 4, and the second and fourth groups are
            // inverted.
            string sValueToConvert = Convert.ToString(Convert.ToInt16(sPass), 2).PadLeft(16, '0');
            string[] sNewValueToConvert = new string[4];
            sNewValueToConvert[0] = sValueToConvert.Substring(0, 5);
            sNewValueToConvert[1] = sValueToConvert.Substring(5, 3);
            sNewValueToConvert[2] = sValueToConvert.Substring(8, 4);
            sNewValueToConvert[3] = sValueToConvert.Substring(12, 4);

            // Inverte os bits do segundo e do quarto grupos:
            string sInvertBits = (sNewValueToConvert[1].Substring(0, 1) == "1") ? "0" : "1";
            sInvertBits += (sNewValueToConvert[1].Substring(1, 1) == "1") ? "0" : "1";
            sInvertBits += (sNewValueToConvert[1].Substring(2, 1) == "1") ? "0" : "1";
            sNewValueToConvert[1] = sInvertBits;

            sInvertBits = (sNewValueToConvert[3].Substring(0, 1) == "1") ? "0" : "1";
            sInvertBits += (sNewValueToConvert[3].Substring(1, 1) == "1") ? "0" : "1";
            sInvertBits += (sNewValueToConvert[3].Substring(2, 1) == "1") ? "0" : "1";
            sInvertBits += (sNewValueToConvert[3].Substring(3, 1) == "1") ? "0" : "1";
            sNewValueToConvert[3] = sInvertBits;

            // Password "1" is 0000000000000001 and becomes 00000 111 0000 1110 = 1806, so reminder
            // "1806" matches. A set top bit gives a negative result, and the reminder is also
            // parsed as Int16, so both sides share a range.
            int iRetVal = Convert.ToInt16(sNewValueToConvert[0] + sNewValueToConvert[1] + sNewValueToConvert[2] + sNewValueToConvert[3], 2);
            return (iRetVal == Convert.ToInt16(sReminder));
        }//fim do DoPassword

        //FUNÇÃO: CALCULA O CRC
        public int CalcCRC(int[] iDados, int iQuantidade)
        {
            // This is a CRC-8 processed least significant bit first, with 0x8C as the reflected
            // form of x^8+x^5+x^4+1. Only the first iQuantidade entries and their low 8 bits
            // count. The value stays within 0..255 because it shifts right before each XOR.
            int iCrc = 0;
            int iByte, iDado, iResto;

            for (int j = 0; j < iQuantidade; j++)
            {
                for (int i = 0; i < 8; i++)
                {
                    iByte = (iDados[j] >> i) & 0x01;
                    iDado = iCrc & 0x01;
                    iResto = (iByte ^ iDado) & 0x01;

                    iCrc >>= 1;

                    if (iResto == 1)
                    {
                        iCrc ^= 0x8C;
                    }
                }//fim do for(int i=0;i< 8;i++)
            }//fim do for(int j=0;j < iQuantidade;j++)

            return iCrc; // retorna o CRC
        }//fim do CalcCRC

        //PROCEDIMENTO: ENVIANDO CALIBRAÇÃO GLOBAL VIA PROTOCOLO MONTADO
        public void EnviaCalibracaoGlobalCom(SerialPort sp, int iTransmission, int[] iProtocolMounted)
        {
            //faz a transmissão desejada
            if (iTransmission == 0)
            {
                //Quando Modo0
                if (!sp.IsOpen)
                    sp.Open();

                // Mode 0 sends every element, 128 included, without stopping at an end marker.
                // Values outside 0..255 throw OverflowException.
                for (int i = 0; i < (iProtocolMounted.Length); i++)
                {
                    bNumber[0] = Convert.ToByte(iProtocolMounted[i]);

                    sp.Write(bNumber, 0, 1);
                }

            }//Quando:[iTransmission == 0]

            if (iTransmission == 1)
            {
                if (!sp.IsOpen)
                    sp.Open();

                //Quando Modo 1
                bNumber = new byte[iProtocolMounted.Length + 1]; //+ uma casa, pois só Length - 1 é transmitido
                for (int i = 0; i < iProtocolMounted.Length; i++)
                {
                    bNumber[i] = Convert.ToByte(iProtocolMounted[i]);
                }

                sp.Write(bNumber, 0, bNumber.Length - 1); //Transmite os dados contidos na array bNumber

            }//Quando:[iTransmission == 1]

        }//fim do EnviaCalibracaoGlobalCom

        //PROCEDIMENTO: MONTA COMUNICAÇÃO VÁLIDA COM O EQUIPAMENTO        
        public int makeValidEquipment(SerialPort sp, int iTimeOut, int iCommand, int iTransmissionMode, int iEquipment, string sVersionFirmware)
        {
            // Returns 3 when equipment and firmware match, and 2 when only the equipment matches.
            // Returns 1 when an attempt finds no bytes waiting, and 0 when four attempts end
            // without a match.
            int iRetVal = 0;

            // Makes up to four attempts. The iTimeOut and iCommand arguments are overwritten, so
            // each attempt uses command 0 and waits 200 ms twice, about 400 ms in all.
            for (int i = 0; i <= 3; i++)
            {
                //Está em milisegundos
                iTimeOut = 200;
                iCommand = 0;
                if (DetectaIDProdutoComRetorno(sp, iTimeOut, iCommand, iTransmissionMode) == 1)
                {
                    //Espera resposta
                    Thread.Sleep(iTimeOut);

                    //Extrai os dados do retorno -----------------------------------------------------------
                    int iBytes = sp.BytesToRead;

                    if (iBytes != 0)
                    {
                        byte[] buffer = new byte[iBytes];
                        sp.Read(buffer, 0, iBytes);

                        // The end marker is the first 128 after the counted data and the CRC.
                        for (int j = 4; j < buffer.Length; j++)
                        {
                            if (buffer[j] == 128 && j > buffer[2] + 3)
                            {
                                iBytes = j + 1;
                                break;
                            }
                        }

                        //Monta o processo para verificar o CRC
                        int iQuantidade = iBytes;
                        int[] iDados = new int[iQuantidade];

                        for (int x = 0; x < iQuantidade; x++)
                            iDados[x] = buffer[x];

                        // The CRC covers every byte of the frame except the last two. Only a
                        // 31-byte reply is the identification; its CRC sits at index 29, just
                        // before the 128 end marker. Another length, a mismatch or a different
                        // equipment byte retries.
                        if (iQuantidade == 31 && buffer[29] == CalcCRC(iDados, iQuantidade - 2))
                        {
                            //VERIFICA SE É O EQUIPAMENTO                            
                            if (buffer[3] == iEquipment)
                            {
                                // Firmware is bytes 13 and 14 in unpadded uppercase hex, so 1 and
                                // 10 give "1.A". sVersionFirmware must use that form.
                                if (sVersionFirmware == (buffer[13].ToString("X") + "." + buffer[14].ToString("X")))
                                    iRetVal = 3;
                                else
                                    iRetVal = 2;

                                break;
                            }
                        }
                    }
                    else
                    {
                        iRetVal = 1;
                        break;
                    }
                }
            }

            return iRetVal;
        }//fim do makeValidEquipment

        //PROCEDIMENTO: FAZ O REGISTRO DO LOG PARA DEPURAÇÃO E ENVIO
        public DataRow makeLogRecordToTX(decimal dValue, int iDecimalPlaces, int iPlus1000, int iLineNumbersForExtraction, DataTable dt)
        {
            string sValToExpressInBits = string.Empty;
            DataRow thisRow = dt.NewRow();
            // Scaling matches DoValuesRow: 12.5 with 1 place plus 1000 gives 1125.
            int iValueRegistered100 = Convert.ToInt32(Convert.ToDouble(dValue) *
            Math.Pow(10, iDecimalPlaces)) + iPlus1000;

            // A line count of 1 to 4 sets the padded width to 8, 16, 24 or 32 bits. Padding never
            // truncates, and any other count leaves the bits column empty.
            if (iLineNumbersForExtraction == 1)
                sValToExpressInBits = Convert.ToString(iValueRegistered100, 2).PadLeft(8, '0');

            if (iLineNumbersForExtraction == 2)
                sValToExpressInBits = Convert.ToString(iValueRegistered100, 2).PadLeft(16, '0');

            if (iLineNumbersForExtraction == 3)
                sValToExpressInBits = Convert.ToString(iValueRegistered100, 2).PadLeft(24, '0');

            if (iLineNumbersForExtraction == 4)
                sValToExpressInBits = Convert.ToString(iValueRegistered100, 2).PadLeft(32, '0');

            // Convert.ToInt16 overflows once the table holds more than 32767 rows.
            thisRow[0] = Convert.ToInt16(dt.Rows.Count) + 1;
            thisRow[1] = dValue.ToString();
            thisRow[2] = iPlus1000;
            thisRow[3] = iDecimalPlaces;
            thisRow[4] = iValueRegistered100.ToString();
            thisRow[5] = sValToExpressInBits;

            return thisRow;
        }//fim do makeLogRecordToTX
    }//fim do ClassModule2
}//fim do namespace
